/*
 * Lists stores available for in-store pickup in a state by calling the remote getStoresByState
 * SOAP operation, and defines the reply types. The client sends state and siteId, casts the first
 * result to InStorePickupResultInfo, and wraps any failure in a plain Exception with the cause as
 * InnerException. The result carries a nullable success flag, an error list and an array of
 * InStorePickupInfo, one per store. Each store holds an address, a phone number, an id and a
 * delivery time, all as strings.
 */
namespace Galritec.Partner.RennoDex.StoresByState {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetStoresByStateSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(InStorePickupInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class GetStoresByState : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public GetStoresByState(string serverAddress) {
            base.Url = string.Format("http://{0}/integracaoAtgGalritec/getStoresByState/getStoresByState/getStoresByState", serverAddress);
            // 30000 milliseconds: the whole request, including reading the reply, has 30 seconds
            // to finish.
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public InStorePickupResultInfo getStoresByState(string state, string siteId) {
            try 
            {
                // state and siteId map onto the two RPC parameters by position, so reordering the
                // array would swap their meaning on the wire.
                object[] results = this.Invoke("getStoresByState", new object[] {
                        state,
                        siteId});
                // A nil reply arrives as null. A reply of another type throws
                // InvalidCastException, which the catch below wraps like any other failure.
                return ((InStorePickupResultInfo)(results[0]));	
            }
            catch (Exception originalException)
            {
                // Callers catching this exception must look at InnerException to tell a timeout
                // from a SOAP fault or a cast error.
                throw new Exception("Erro no método ATG integracaoAtgGalritec/getStoresByState.", originalException);
            }
        }
    }

    /// <summary>
    /// This result-namespace container may report success as true, false or null. inStorePickups
    /// may be null or empty, so callers check both before reading stores.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    [System.Serializable]
    public class InStorePickupResultInfo {
        
        private ErrorInfo[] errorsField;
        
        private InStorePickupInfo[] inStorePickupsField;
        
        private System.Nullable<bool> successField;
        
        /// <summary>
        /// This list can be populated even on a returned result, so callers should read errors
        /// alongside success instead of relying on success alone.
        /// </summary>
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
        public InStorePickupInfo[] inStorePickups {
            get {
                return this.inStorePickupsField;
            }
            set {
                this.inStorePickupsField = value;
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
    /// This result-namespace error entry is separate from the same-named classes in the shipping
    /// and product namespaces, so instances can't be passed between them.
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
    /// One pickup store, mapped to the order SOAP namespace rather than its container's result
    /// namespace. Every member is a string marked IsNullable, so any part of the address may be
    /// null and callers guard each one before building display text.
    /// </summary>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    [System.Serializable]
    public class InStorePickupInfo {
        
        private string address1Field;
        
        private string cityField;
        
        private string complementField;
        
        private string countryField;
        
        private string countyField;
        
        /// <summary>
        /// deliveryTime is text, so any numeric or date use needs parsing by the caller.
        /// </summary>
        private string deliveryTimeField;
        
        private string idField;
        
        private string nameField;
        
        private string numberField;
        
        private string phoneNumberField;
        
        private string postalCodeField;
        
        private string stateField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string complement {
            get {
                return this.complementField;
            }
            set {
                this.complementField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string county {
            get {
                return this.countyField;
            }
            set {
                this.countyField = value;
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
        
        /// <summary>
        /// id is a string and is not parsed here, so it can be passed back to the service in the
        /// form it was received.
        /// </summary>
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
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <summary>
        /// number is a string and is not converted here, so it holds whatever text the service sent
        /// for that part of the address.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        /// <summary>
        /// postalCode is kept as text and is not checked against the cep format the shipping
        /// clients send, so any normalization is left to the caller.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
    }
}
