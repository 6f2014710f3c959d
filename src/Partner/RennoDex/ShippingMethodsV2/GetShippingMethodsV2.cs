/*
 * Calls the same getShippingMethods SOAP operation, at the same path and with the same cep, weight
 * and siteId parameters, as the ShippingMethods client, but maps the reply into its own types. Its
 * ShippingMethodInfo adds a deliveryDate member, so this client is the one that exposes a delivery
 * date for each option. Because the binding name, path and method match the older client, only the
 * result classes tell the two apart, and those classes can't be mixed.
 */
namespace Galritec.Partner.RennoDex.ShippingMethodsV2 {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetShippingMethodsSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ShippingMethodInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class GetShippingMethods : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public GetShippingMethods(string serverAddress) {
            base.Url = string.Format("http://{0}/integracaoAtgGalritec/getShippingMethods/getShippingMethods/getShippingMethods", serverAddress);
            // 30000 milliseconds, so the request fails after 30 seconds without a reply.
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ShippingMethodResultInfo getShippingMethods(string cep, string weight, string siteId) {
            try
            {
                // Invoke pairs array entries with this method's parameters by position. Reordering
                // them would send the cep, weight and siteId values under the wrong names.
                object[] results = this.Invoke("getShippingMethods", new object[] {
                        cep,
                        weight,
                        siteId});
                // A nil return yields null, not an empty result, so callers check for null before
                // reading success or shippingMethods.
                return ((ShippingMethodResultInfo)(results[0]));
            }
            catch (Exception originalException)
            {
                // Every failure is rethrown as a plain Exception. The SOAP fault or network error
                // is kept in InnerException.
                throw new Exception("Erro no método ATG integracaoAtgGalritec/getShippingMethods.", originalException);
            }
        }
    }

    /// <summary>
    /// This is a separate copy of the result container for this namespace. success is nullable, so
    /// true, false and absent are three distinct cases, and errors and shippingMethods may each be
    /// null.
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
    /// This result-namespace error entry matches the older shipping client's in shape but is a
    /// different C# type.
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
    /// This shipping option is in the order SOAP namespace. All four members are strings, so
    /// delivery time, price and date are parsed, if at all, by the caller.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    [System.Serializable]
    public class ShippingMethodInfo {
        
        private string deliveryTimeField;
        
        private string methodField;
        
        private string valueField;

        private string deliveryDateField;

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

        /// <summary>
        /// This is the member this client adds over the older ShippingMethodInfo. It is a string
        /// and is null whenever the reply gives no value for that option.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string deliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }
    }
}
