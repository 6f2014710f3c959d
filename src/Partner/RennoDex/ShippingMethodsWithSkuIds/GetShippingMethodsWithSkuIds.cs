/*
 * Requests shipping options for a postal code and a list of SKU ids from the remote
 * getShippingMethodsWithSkuIds SOAP operation, instead of sending a precomputed weight. The reply
 * maps into this namespace's own ShippingMethodResultInfo, whose ShippingMethodInfo includes
 * deliveryDate. Unlike the other clients, the call has no try/catch. SOAP faults, timeouts and
 * cast errors therefore reach the caller with their own exception types rather than wrapped in a
 * plain Exception.
 */
namespace Galritec.Partner.RennoDex.ShippingMethodsWithSkuIds {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;


    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetShippingMethodsWithSkuIdsSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ShippingMethodInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class GetShippingMethodsWithSkuIds : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public GetShippingMethodsWithSkuIds(string serverAddress) {
            base.Url = string.Format("http://{0}/integracaoAtgGalritec/getShippingMethodsWithSkuIds/getShippingMethodsWithSkuIds/getShippingMethodsWithSkuIds", serverAddress);
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ShippingMethodResultInfo getShippingMethodsWithSkuIds(string cep, string siteId, string[] skuIds) {
            // The parameter order here is cep, siteId, skuIds, which differs from
            // getShippingMethods (cep, weight, siteId). Values map onto parameters by position, so
            // the array must follow this signature.
            object[] results = this.Invoke("getShippingMethodsWithSkuIds", new object[] {
                        cep,
                        siteId,
                        skuIds});
            // A reply of another type raises InvalidCastException and a nil return gives null.
            // Either way the caller receives it unwrapped.
            return ((ShippingMethodResultInfo)(results[0]));
        }
    }

    /// <summary>
    /// success is nullable, so a null value has to be treated as separate from false. errors and
    /// shippingMethods may each be null too.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    [System.Serializable]
    public class ShippingMethodResultInfo {
        
        private ErrorInfo[] errorsField;

        private ShippingMethodInfo[] shippingMethodsField;

        private System.Nullable<bool> successField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ErrorInfo[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ShippingMethodInfo[] shippingMethods {
            get {
                return this.shippingMethodsField;
            }
            set {
                this.shippingMethodsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<bool> success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
    }

    /// <summary>
    /// This result-namespace error entry is a separate type from the same-named classes in the
    /// other shipping namespaces.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    [System.Serializable]
    public class ErrorInfo {
        
        private string idField;
        
        private string messageField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }

    /// <summary>
    /// Declares the same four members as the V2 ShippingMethodInfo, with deliveryDate first, but it
    /// is a separate type. Converting between them means copying member by member.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    [System.Serializable]
    public class ShippingMethodInfo {
        
        private string deliveryDateField;
        
        private string deliveryTimeField;
        
        private string methodField;
        
        private string valueField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string deliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string deliveryTime {
            get {
                return this.deliveryTimeField;
            }
            set {
                this.deliveryTimeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
