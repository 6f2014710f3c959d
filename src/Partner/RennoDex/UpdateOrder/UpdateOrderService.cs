namespace Galritec.Partner.RennoDex.UpdateOrder {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateOrderSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CommerceItemUpdateInfo))]
    public class UpdateOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public UpdateOrderService(string serverAddress) {
            this.Url = $"http://{serverAddress}/integracaoAtgGalritec/updateOrder/updateOrder/updateOrder";
            this.Timeout = 30000;
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ResultInfo updateOrder(OrderUpdateInfo orderUpdateInfo) {
            try
            {
                return ((ResultInfo)(this.Invoke("updateOrder", new object[] {
                    orderUpdateInfo})[0]));
            }
            catch (System.Exception e)
            {
                throw new System.Exception($"Erro no método ATG integracaoAtgGalritec/updateUserInfo.", e);
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    public class OrderUpdateInfo {
        
        private string actionField;
        
        private string amountField;
        
        private CommerceItemUpdateInfo[] commerceItemUpdateInfoField;
        
        private string orderIdField;
        
        private string siteIdField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public CommerceItemUpdateInfo[] commerceItemUpdateInfo {
            get {
                return this.commerceItemUpdateInfoField;
            }
            set {
                this.commerceItemUpdateInfoField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string orderId {
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string siteId {
            get {
                return this.siteIdField;
            }
            set {
                this.siteIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    public class CommerceItemUpdateInfo {
        
        private string hasGiftWrapField;
        
        private string messageGiftWrapField;
        
        private string commerceItemIdField;
        
        private string productIdField;
        
        private string quantityField;
        
        private string skuIdField;
        
        private string valueField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string hasGiftWrap {
            get {
                return this.hasGiftWrapField;
            }
            set {
                this.hasGiftWrapField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string messageGiftWrap {
            get {
                return this.messageGiftWrapField;
            }
            set {
                this.messageGiftWrapField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string commerceItemId {
            get {
                return this.commerceItemIdField;
            }
            set {
                this.commerceItemIdField = value;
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

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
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
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.order")]
    public class OrderResultInfo {
        
        private string externalIdField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string externalId {
            get {
                return this.externalIdField;
            }
            set {
                this.externalIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    public class ResultInfo {
        
        private ErrorInfo[] errorsField;
        
        private OrderResultInfo orderResultInfoField;
        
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
        public OrderResultInfo orderResultInfo {
            get {
                return this.orderResultInfoField;
            }
            set {
                this.orderResultInfoField = value;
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
}
