using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services.Protocols;

namespace Galritec.Partner.RennoDex.OrdersByStore {
    /// <summary>
    /// Representa o serviço SOAP do ATG.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "GetOrdersByStoreOmniChannelSEIBinding", Namespace = "http://www.atg.com/webservices")]
    [SoapInclude(typeof(OrderInfo))]
    [SoapInclude(typeof(PricingAdjustmentInfo))]
    [SoapInclude(typeof(CommerceItemInfo))]
    [SoapInclude(typeof(ExtraParamsInfo))]
    [SoapInclude(typeof(CustomDataInfo))]
    [SoapInclude(typeof(PocketCustomDataInfo))]
    [SoapInclude(typeof(PoloCustomDataInfo))]
    [SoapInclude(typeof(MundipaggInfo))]
    [SoapInclude(typeof(MundipaggBoletoInfo))]
    [SoapInclude(typeof(MundipaggCreditCardInfo))]
    [SoapInclude(typeof(PaymentGroupInfo))]
    [SoapInclude(typeof(ShippingGroupInfo))]
    [SoapInclude(typeof(TimelineInfo))]
    [SoapInclude(typeof(ErrorInfo))]
    public class GetOrdersByStoreService : SoapHttpClientProtocol {
        public GetOrdersByStoreService(string serverAddress) {
            this.Url = string.Format("http://{0}/integracaoAtgGalritec/getOrdersByStoreOmniChannel/getOrdersByStoreOmniChannel/getOrdersByStoreOmniChannel", serverAddress);
            this.Timeout = 300000;
        }

        /// <summary>
        /// Consulta os pedidos do ATG a partir dos parâmetros fornecidos.
        /// Se ocorrerem erros na comunicação, gera novamente a exceção.
        /// Caso contrário, repassa o resultado contido na resposta do ATG.
        /// </summary>
        /// <returns>
        /// Os pedidos de acordo com os parâmetros
        /// </returns>
        [SoapRpcMethod("",
            RequestNamespace="http://www.atg.com/webservices",
            ResponseNamespace="http://www.atg.com/webservices")]
        [return: SoapElement("return")]
        public GetOrdersResultInfo getOrdersByStoreOmniChannel(
            string state, string siteId, string email) {
            try {
                return (GetOrdersResultInfo)this.Invoke("getOrdersByStoreOmniChannel",
                    new object[] { state, siteId, email })[0];
            }
            catch (Exception e) {
                throw new Exception("Erro no método ATG integracaoAtgGalritec/getOrdersByStateOmniChannel.", e);
            }
        }
    }

    /// <summary>
    /// Informações de resultado de consulta de pedidos
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    public class GetOrdersResultInfo {
        private ErrorInfo[] errorsField;
        private OrderInfo[] ordersInfoField;
        private System.Nullable<bool> successField;

        [SoapElement(IsNullable=true)]
        public ErrorInfo[] errors {
            get { return this.errorsField; }
            set { this.errorsField = value; }
        }

        [SoapElement(IsNullable=true)]
        public OrderInfo[] ordersInfo {
            get { return this.ordersInfoField; }
            set { this.ordersInfoField = value; }
        }

        [SoapElement(IsNullable=true)]
        public System.Nullable<bool> success {
            get { return this.successField; }
            set { this.successField = value; }
        }
    }

    /// <summary>
    /// Erro ocorrido durante aplicação
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.galritec.info.result")]
    public class ErrorInfo {
        private string idField;
        private string messageField;

        [SoapElement(IsNullable=true)]
        public string id {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [SoapElement(IsNullable=true)]
        public string message {
            get { return this.messageField; }
            set { this.messageField = value; }
        }
    }

    /// <summary>
    /// Informações do perfil do usuário
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.profile")]
    public class UserInfo {

        private string rSocialField;
        private string cellPhoneField;
        private string cnpjField;
        private string cpfField;

        private string dateOfBirthField;

        private string daytimeTelephoneNumberField;

        private string emailField;

        private string fantasyNameField;

        private string firstNameField;

        private string genderField;

        private string ieField;

        private string isSellerField;

        private string lastNameField;

        private string nicknameField;

        private string phoneNumberField;

        private string registrationDateField;

        private string rgField;

        private string userIdField;

        [SoapElement(IsNullable=true)]
        public string RSocial {
            get {
                return this.rSocialField;
            }
            set {
                this.rSocialField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string cellPhone {
            get {
                return this.cellPhoneField;
            }
            set {
                this.cellPhoneField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string cnpj {
            get {
                return this.cnpjField;
            }
            set {
                this.cnpjField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string cpf {
            get {
                return this.cpfField;
            }
            set {
                this.cpfField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string dateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string daytimeTelephoneNumber {
            get {
                return this.daytimeTelephoneNumberField;
            }
            set {
                this.daytimeTelephoneNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string fantasyName {
            get {
                return this.fantasyNameField;
            }
            set {
                this.fantasyNameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string ie {
            get {
                return this.ieField;
            }
            set {
                this.ieField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string isSeller {
            get {
                return this.isSellerField;
            }
            set {
                this.isSellerField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string nickname {
            get {
                return this.nicknameField;
            }
            set {
                this.nicknameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string registrationDate {
            get {
                return this.registrationDateField;
            }
            set {
                this.registrationDateField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string rg {
            get {
                return this.rgField;
            }
            set {
                this.rgField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string userId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
    }

    /// <summary>
    /// Informações de evento ocorrido no pedido
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class TimelineInfo {
        private string datetimeField;
        private string deliveryDateAfterField;
        private string deliveryDateBeforeField;
        private string idField;
        private string justificationField;
        private string orderIdField;
        private string stateAfterField;
        private string stateBeforeField;
        private string typeField;

        [SoapElement(IsNullable=true)]
        public string datetime {
            get {
                return this.datetimeField;
            }
            set {
                this.datetimeField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string deliveryDateAfter {
            get {
                return this.deliveryDateAfterField;
            }
            set {
                this.deliveryDateAfterField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string deliveryDateBefore {
            get {
                return this.deliveryDateBeforeField;
            }
            set {
                this.deliveryDateBeforeField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string justification {
            get {
                return this.justificationField;
            }
            set {
                this.justificationField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string orderId {
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string stateAfter {
            get {
                return this.stateAfterField;
            }
            set {
                this.stateAfterField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string stateBefore {
            get {
                return this.stateBeforeField;
            }
            set {
                this.stateBeforeField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    /// <summary>
    /// Informações do método de entrega do pedido
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class ShippingGroupInfo {
        private string address1Field;
        private string address2Field;
        private string address3Field;
        private PricingAdjustmentInfo[] adjustmentsField;
        private string amountField;
        private string cellphoneNumberField;
        private string cityField;
        private string complementField;
        private string countryField;
        private string emailField;
        private string faxNumberField;
        private string firstNameField;
        private string[] giftCardCodesField;
        private string homeNumberField;
        private string jobTitleField;
        private string lastNameField;
        private string neighborhoodField;
        private string phoneNumberField;
        private string postalCodeField;
        private string rawShippingField;
        private string referenceField;
        private string shippingMethodField;
        private string stateField;
        private string trackingNumberField;

        [SoapElement(IsNullable=true)]
        public string address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string address3 {
            get {
                return this.address3Field;
            }
            set {
                this.address3Field = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments {
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string cellphoneNumber {
            get {
                return this.cellphoneNumberField;
            }
            set {
                this.cellphoneNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string complement {
            get {
                return this.complementField;
            }
            set {
                this.complementField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string faxNumber {
            get {
                return this.faxNumberField;
            }
            set {
                this.faxNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string[] giftCardCodes {
            get {
                return this.giftCardCodesField;
            }
            set {
                this.giftCardCodesField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string homeNumber {
            get {
                return this.homeNumberField;
            }
            set {
                this.homeNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string jobTitle {
            get {
                return this.jobTitleField;
            }
            set {
                this.jobTitleField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string neighborhood {
            get {
                return this.neighborhoodField;
            }
            set {
                this.neighborhoodField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string postalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string rawShipping {
            get {
                return this.rawShippingField;
            }
            set {
                this.rawShippingField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string shippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string trackingNumber {
            get {
                return this.trackingNumberField;
            }
            set {
                this.trackingNumberField = value;
            }
        }
    }

    /// <summary>
    /// Informações de preço
    /// </summary>
    [Serializable]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class PricingAdjustmentInfo {
        private string couponField;
        private string descriptionField;
        private string promotionField;
        private string quantityField;
        private string totalField;

        [SoapElement(IsNullable=true)]
        public string coupon {
            get {
                return this.couponField;
            }
            set {
                this.couponField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string promotion {
            get {
                return this.promotionField;
            }
            set {
                this.promotionField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }

        [SoapElement(IsNullable=true)]
        public string total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
            }
        }
    }
}

namespace Galritec.Partner.RennoDex.Order {
    /// <summary>
    /// Informações para atualização do estado do pedido ATG
    /// </summary>
    [Serializable()]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class UpdateOrderStateInfo {
        
        private string orderIdField;
        
        private string siteIdField;
        
        private string stateField;

        [SoapElement(IsNullable=true)]
        public string orderId {
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string siteId {
            get {
                return this.siteIdField;
            }
            set {
                this.siteIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
    }

    /// <summary>
    /// Resultado da alteração do pedido ATG
    /// </summary>
    [Serializable()]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class OrderResultInfo {
        
        private ErrorInfo[] errorsField;
        
        private string orderIdField;
        
        private string siteIdField;
        
        private string stateField;
        
        private System.Nullable<bool> successField;

        [SoapElement(IsNullable=true)]
        public ErrorInfo[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string orderId {
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string siteId {
            get {
                return this.siteIdField;
            }
            set {
                this.siteIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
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
    /// Informações dos itens do pedido
    /// </summary>
    [Serializable()]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class CommerceItemInfo {
        private string activePreSaleField;
        private PricingAdjustmentInfo[] adjustmentsField;
        private string alignTextField;
        private string amountField;
        private string commerceItemIdField;
        private CustomDataInfo[] customDataInfoField;
        private string deliveryDateField;
        private string discountedField;
        private string diy2B64Field;
        private string diy2JsonField;
        private FeedstockInfo feedstockField;
        private string giftCardField;
        private string giftWrapAmountField;
        private string giftWrappedField;
        private string hasLogoField;
        private string isCustomField;
        private string isPocketCustomField;
        private string isPoloCustomField;
        private string listPriceField;
        private string onSaleField;
        private string peelaGiftCardEmailField;
        private string peelaGiftCardPriceField;
        private PocketCustomDataInfo[] pocketCustomDataInfoField;
        private PoloCustomDataInfo[] poloCustomDataInfoField;
        private string productIdField;
        private string quantityField;
        private string rawTotalPriceField;
        private string salePriceField;
        private string skuIdField;
        private string stateField;
        private string textField;

        [SoapElement(IsNullable=true)]
        public string activePreSale {
            get {
                return this.activePreSaleField;
            }
            set {
                this.activePreSaleField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments {
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string alignText {
            get {
                return this.alignTextField;
            }
            set {
                this.alignTextField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string commerceItemId {
            get {
                return this.commerceItemIdField;
            }
            set {
                this.commerceItemIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public CustomDataInfo[] customDataInfo {
            get {
                return this.customDataInfoField;
            }
            set {
                this.customDataInfoField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string deliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string discounted {
            get {
                return this.discountedField;
            }
            set {
                this.discountedField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string diy2B64 {
            get {
                return this.diy2B64Field;
            }
            set {
                this.diy2B64Field = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string diy2Json {
            get {
                return this.diy2JsonField;
            }
            set {
                this.diy2JsonField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public FeedstockInfo feedstock {
            get {
                return this.feedstockField;
            }
            set {
                this.feedstockField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string giftCard {
            get {
                return this.giftCardField;
            }
            set {
                this.giftCardField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string giftWrapAmount {
            get {
                return this.giftWrapAmountField;
            }
            set {
                this.giftWrapAmountField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string giftWrapped {
            get {
                return this.giftWrappedField;
            }
            set {
                this.giftWrappedField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string hasLogo {
            get {
                return this.hasLogoField;
            }
            set {
                this.hasLogoField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string isCustom {
            get {
                return this.isCustomField;
            }
            set {
                this.isCustomField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string isPocketCustom {
            get {
                return this.isPocketCustomField;
            }
            set {
                this.isPocketCustomField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string isPoloCustom {
            get {
                return this.isPoloCustomField;
            }
            set {
                this.isPoloCustomField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string listPrice {
            get {
                return this.listPriceField;
            }
            set {
                this.listPriceField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string onSale {
            get {
                return this.onSaleField;
            }
            set {
                this.onSaleField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string peelaGiftCardEmail {
            get {
                return this.peelaGiftCardEmailField;
            }
            set {
                this.peelaGiftCardEmailField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string peelaGiftCardPrice {
            get {
                return this.peelaGiftCardPriceField;
            }
            set {
                this.peelaGiftCardPriceField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public PocketCustomDataInfo[] pocketCustomDataInfo {
            get {
                return this.pocketCustomDataInfoField;
            }
            set {
                this.pocketCustomDataInfoField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public PoloCustomDataInfo[] poloCustomDataInfo {
            get {
                return this.poloCustomDataInfoField;
            }
            set {
                this.poloCustomDataInfoField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string productId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string rawTotalPrice {
            get {
                return this.rawTotalPriceField;
            }
            set {
                this.rawTotalPriceField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string salePrice {
            get {
                return this.salePriceField;
            }
            set {
                this.salePriceField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string skuId {
            get {
                return this.skuIdField;
            }
            set {
                this.skuIdField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    //--- Info Objetcs ---

    /// <summary>
    /// Informações da matéria-prima do item do pedido
    /// </summary>
    [Serializable()]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class FeedstockInfo {
        
        private string additionalValueField;
        
        private string colorField;
        
        private string cssClassField;
        
        private string idField;
        
        private string nameField;
        
        [SoapElement(IsNullable=true)]
        public string additionalValue {
            get {
                return this.additionalValueField;
            }
            set {
                this.additionalValueField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string cssClass {
            get {
                return this.cssClassField;
            }
            set {
                this.cssClassField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <summary>
    /// Informações customizadas do item do pedido
    /// </summary>
    [Serializable()]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class CustomDataInfo {
        private string keyField;
        private string paramField;

        [SoapElement(IsNullable=true)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }

    /// <summary>
    /// Erros ocorridos durante a aplicação
    /// </summary>
    [Serializable()]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [SoapType(Namespace="http://www.atg.com/com.ixmeto.epub.utils")]
    public class ErrorInfo {
        
        private string idField;
        
        private string messageField;

        [SoapElement(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [SoapElement(IsNullable=true)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
}
