/*
 * Fetches a product and its SKUs from the remote getProduct SOAP operation and defines the types
 * the reply is mapped into. ProductService builds the endpoint from the server address, invokes
 * getProduct with a single product id and casts the result to ProductInfo. ProductInfo holds its
 * own ErrorInfo list and an array of SkuInfo. SkuService in this namespace also returns SkuInfo
 * and ErrorInfo, so changing their members or SOAP namespace affects both clients.
 */
namespace Galritec.Partner.RennoDex.Product {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetProductSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(SkuInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class ProductService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public ProductService(string serverAddress) {
            // serverAddress is inserted right after the scheme, so it must be a host with an
            // optional port and no scheme of its own.
            base.Url = string.Format("http://{0}/integracaoAtgGalritec/getProduct/getProduct/getProduct", serverAddress);
            // 20000 milliseconds gives this call 20 seconds, a shorter limit than the 30 seconds
            // the other clients use.
            base.Timeout = 20000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ProductInfo getProduct(string productId) {
            try
            {
                // The single productId becomes the only RPC parameter. A nil reply reaches the
                // cast as null and is returned as null.
                object[] results = this.Invoke("getProduct", new object[] {
                    productId});
                return ((ProductInfo)(results[0]));
            }
            catch (Exception originalEx)
            {
                // Any failure, including a timeout or a bad cast, comes out as a plain Exception
                // with the original in InnerException.
                throw new Exception("Erro no método ATG integracaoAtgGalritec/getProduct.", originalEx);
            }
        }
    }

    /// <summary>
    /// The reply type is in the catalog SOAP namespace. Because errorInfo travels alongside the
    /// data, a call that returns without throwing can still report errors. Callers should check
    /// errorInfo before trusting productId and skuInfo.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.catalog")]
    [System.Serializable]
    public class ProductInfo {
        
        private string displayNameField;
        
        private ErrorInfo[] errorInfoField;
        
        private string productIdField;
        
        private SkuInfo[] skuInfoField;
        
        /// <summary>
        /// IsNullable makes a null value serialize as an explicit nil element instead of being left
        /// out. Every member of the three types in this file uses it.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ErrorInfo[] errorInfo {
            get {
                return this.errorInfoField;
            }
            set {
                this.errorInfoField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string productId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        /// <summary>
        /// This array may be null or empty, so callers test it before indexing or iterating.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public SkuInfo[] skuInfo {
            get {
                return this.skuInfoField;
            }
            set {
                this.skuInfoField = value;
            }
        }
    }

    /// <summary>
    /// This is the catalog-namespace error entry. It is a separate type from the ErrorInfo classes
    /// in the shipping and store namespaces, so instances can't be assigned between them.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.catalog")]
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
    /// One SKU as the service sends it. reservedStock, stockLevel, value and weight are all
    /// strings, so any numeric use needs parsing by the caller, and a null or non-numeric value has
    /// to be handled there.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.catalog")]
    [System.Serializable]
    public class SkuInfo {
        
        private string displayNameField;
        
        private ErrorInfo[] errorInfoField;
        
        private string reservedStockField;
        
        private string skuIdField;
        
        private string stockLevelField;
        
        private string valueField;
        
        private string weightField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ErrorInfo[] errorInfo {
            get {
                return this.errorInfoField;
            }
            set {
                this.errorInfoField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string reservedStock {
            get {
                return this.reservedStockField;
            }
            set {
                this.reservedStockField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string skuId {
            get {
                return this.skuIdField;
            }
            set {
                this.skuIdField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string stockLevel {
            get {
                return this.stockLevelField;
            }
            set {
                this.stockLevelField = value;
            }
        }
        
        /// <summary>
        /// Inside this setter the keyword value means the incoming argument, not this property, so
        /// the assignment below stores the new value and does not read the getter.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
    }
}
