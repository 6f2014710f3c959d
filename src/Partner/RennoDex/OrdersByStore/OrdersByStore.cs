/*
 * Declares serializable data classes for an order record, mapped to and from SOAP-encoded XML by
 * the .NET XmlSerializer. OrderInfo is the root and reaches every other class here through arrays
 * and nested objects, such as commerce items, payment groups with a billing address, and provider
 * records. Each class is only get/set properties over private fields, with no constructor,
 * validation or conversion. A new instance therefore has every member null, and amounts, dates,
 * counts and flags all travel as plain text. Values arrive only through the serializer or through
 * callers assigning properties, and nothing here computes, links or checks them.
 */
namespace Galritec.Partner.RennoDex.OrdersByStore {
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class BillingAddressInfo {
        
        /// <summary>
        /// Name, address and contact data for one payer, reached from
        /// PaymentGroupInfo.billingAddress. All eighteen members are strings and none is required,
        /// so any subset may be null. The XML serializer reads and writes the public properties,
        /// whose names become the element names. Runtime serialization under [Serializable] stores
        /// the private fields under their own names. Renaming a property changes the XML format,
        /// and renaming a field changes the runtime-serialized format.
        /// </summary>
        private string address1Field;
        
        /// <summary>
        /// The three address lines are independent strings; nothing here joins them, orders them or
        /// requires address1 to be set before address2 or address3.
        /// </summary>
        private string address2Field;
        
        private string address3Field;
        
        /// <summary>
        /// Four phone-style members exist here (cellphoneNumber, faxNumber, homeNumber,
        /// phoneNumber). None is derived from another, so a reader choosing one has to allow for
        /// the rest being null.
        /// </summary>
        private string cellphoneNumberField;
        
        private string cityField;
        
        /// <summary>
        /// complement, neighborhood and reference are free text stored next to the address lines;
        /// the class does not fold them into address1 to address3.
        /// </summary>
        private string complementField;
        
        private string countryField;
        
        private string emailField;
        
        private string faxNumberField;
        
        private string firstNameField;
        
        private string homeNumberField;
        
        /// <summary>
        /// jobTitle, like firstName and lastName, is carried as separate text, and no full name is
        /// assembled from these parts here.
        /// </summary>
        private string jobTitleField;
        
        private string lastNameField;
        
        private string neighborhoodField;
        
        private string phoneNumberField;
        
        private string postalCodeField;
        
        private string referenceField;
        
        private string stateField;
        
        /// <summary>
        /// IsNullable=true makes the SOAP serializer emit a null property as an element marked nil
        /// rather than dropping it, so a reader sees every member of the type even when it is
        /// unset. The same setting appears on every property in this file.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string address1 {
            get {
                // Returns the stored reference unchanged; strings are immutable, so a caller
                // cannot alter this object's state through the returned value.
                return this.address1Field;
            }
            set {
                // Accepts any string, including null, with no trimming or length check, and the
                // value is serialized exactly as stored.
                this.address1Field = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string address3 {
            get {
                return this.address3Field;
            }
            set {
                this.address3Field = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cellphoneNumber {
            get {
                return this.cellphoneNumberField;
            }
            set {
                this.cellphoneNumberField = value;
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
        
        /// <summary>
        /// Stored as text with no format check, so a malformed address is accepted and serialized
        /// unchanged.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string faxNumber {
            get {
                return this.faxNumberField;
            }
            set {
                this.faxNumberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string homeNumber {
            get {
                return this.homeNumberField;
            }
            set {
                this.homeNumberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string jobTitle {
            get {
                return this.jobTitleField;
            }
            set {
                this.jobTitleField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string neighborhood {
            get {
                return this.neighborhoodField;
            }
            set {
                this.neighborhoodField = value;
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
        /// Kept as a string, which preserves leading zeros and separators that a numeric type would
        /// drop. For example, "00123" stored in an int would come back as 123.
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
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <summary>
        /// Separate from the state members on CommerceItemInfo and OrderInfo; they share only a
        /// name, and each is serialized within its own SOAP type.
        /// </summary>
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
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class PaymentGroupInfo {
        
        /// <summary>
        /// One payment entry of an order, held in OrderInfo.paymentGroups. Members for card, boleto
        /// and gift-card details sit side by side, and the class does not tie any of them to
        /// paymentMethod. Which members are filled for a given method is decided entirely by
        /// whoever produced the data. A reader has to branch on paymentMethod itself and expect the
        /// unrelated members to be null.
        /// </summary>
        private string amountField;
        
        /// <summary>
        /// A nested object rather than text. Null is written as a nil element, while a set value is
        /// written as a full BillingAddressInfo whose own unset members are nil in turn.
        /// </summary>
        private BillingAddressInfo billingAddressField;
        
        /// <summary>
        /// boletoExpirationDate and boletoType hold text only, and the class does not check them
        /// against paymentMethod or against any other date.
        /// </summary>
        private string boletoExpirationDateField;
        
        private string boletoTypeField;
        
        private string cardVerificationNumberField;
        
        private string creditCardNumberField;
        
        private string creditCardTypeField;
        
        /// <summary>
        /// Expiry day, month and year are three separate strings with no combined date. Nothing
        /// checks that they form a real date, so a month of "13" is stored and sent as is.
        /// </summary>
        private string expirationDayOfMonthField;
        
        private string expirationMonthField;
        
        private string expirationYearField;
        
        private string giftCardCodeField;
        
        /// <summary>
        /// installmentAmount, installmentDiff and installmentQuant are stored independently of
        /// amount and nothing recomputes them. For example, amount "300.00" with installmentQuant
        /// "3" does not fill installmentAmount with "100.00" here.
        /// </summary>
        private string installmentAmountField;
        
        private string installmentDiffField;
        
        private string installmentQuantField;
        
        private string paymentMethodField;
        
        /// <summary>
        /// Distinct from giftCardCode; the two are separate elements and nothing here links them or
        /// copies one into the other.
        /// </summary>
        private string peelaGiftCardNumberField;
        
        /// <summary>
        /// The amount is text. Nothing parses or formats it, so its decimal separator, precision
        /// and notation are exactly what the producer wrote.
        /// </summary>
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
        public BillingAddressInfo billingAddress {
            get {
                return this.billingAddressField;
            }
            set {
                // Stores the caller's object itself, not a copy. Later edits to that
                // BillingAddressInfo through another reference therefore show up in this payment
                // group as well.
                this.billingAddressField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string boletoExpirationDate {
            get {
                return this.boletoExpirationDateField;
            }
            set {
                this.boletoExpirationDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string boletoType {
            get {
                return this.boletoTypeField;
            }
            set {
                this.boletoTypeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cardVerificationNumber {
            get {
                return this.cardVerificationNumberField;
            }
            set {
                this.cardVerificationNumberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creditCardNumber {
            get {
                return this.creditCardNumberField;
            }
            set {
                this.creditCardNumberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creditCardType {
            get {
                return this.creditCardTypeField;
            }
            set {
                this.creditCardTypeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string expirationDayOfMonth {
            get {
                return this.expirationDayOfMonthField;
            }
            set {
                this.expirationDayOfMonthField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string expirationMonth {
            get {
                return this.expirationMonthField;
            }
            set {
                this.expirationMonthField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string expirationYear {
            get {
                return this.expirationYearField;
            }
            set {
                this.expirationYearField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftCardCode {
            get {
                return this.giftCardCodeField;
            }
            set {
                this.giftCardCodeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string installmentAmount {
            get {
                return this.installmentAmountField;
            }
            set {
                this.installmentAmountField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string installmentDiff {
            get {
                return this.installmentDiffField;
            }
            set {
                this.installmentDiffField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string installmentQuant {
            get {
                return this.installmentQuantField;
            }
            set {
                this.installmentQuantField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string paymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string peelaGiftCardNumber {
            get {
                return this.peelaGiftCardNumberField;
            }
            set {
                this.peelaGiftCardNumberField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class MundipaggCreditCardInfo {
        
        /// <summary>
        /// Details of one card transaction, held as an element of MundipaggInfo.creditCardInfos.
        /// All thirteen members are strings, including return codes and statuses. Any comparison a
        /// reader makes therefore runs on raw text and is sensitive to case and padding; for
        /// example, "00" and "0" are different values here.
        /// </summary>
        private string acquirerMessageField;
        
        private string acquirerNameField;
        
        private string acquirerReturnCodeField;
        
        private string authorizationCodeField;
        
        private string creditCardOperationField;
        
        /// <summary>
        /// Two statuses exist, creditCardOperationStatus and creditCardTransactionStatus. They are
        /// set independently, and nothing here reconciles them if they disagree.
        /// </summary>
        private string creditCardOperationStatusField;
        
        private string creditCardTransactionStatusField;
        
        /// <summary>
        /// Text, not a DateTime, so no format or time zone is imposed. Ordering dueDate values as
        /// strings matches date order only when the producer uses a sortable layout such as year
        /// first.
        /// </summary>
        private string dueDateField;
        
        private string instantBuyKeyField;
        
        /// <summary>
        /// A string despite the name, so in a text comparison "10" sorts before "9"; parse it
        /// before ordering records by it.
        /// </summary>
        private string sequentialNumberField;
        
        private string transactionIdentifierField;
        
        /// <summary>
        /// Shares its element name with MundipaggBoletoInfo.transactionKey, but the two classes are
        /// distinct SOAP types. Moving a value between them means copying the member by hand.
        /// </summary>
        private string transactionKeyField;
        
        private string transactionReferenceField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string acquirerMessage {
            get {
                return this.acquirerMessageField;
            }
            set {
                this.acquirerMessageField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string acquirerName {
            get {
                return this.acquirerNameField;
            }
            set {
                this.acquirerNameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string acquirerReturnCode {
            get {
                return this.acquirerReturnCodeField;
            }
            set {
                this.acquirerReturnCodeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string authorizationCode {
            get {
                return this.authorizationCodeField;
            }
            set {
                this.authorizationCodeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creditCardOperation {
            get {
                return this.creditCardOperationField;
            }
            set {
                this.creditCardOperationField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creditCardOperationStatus {
            get {
                return this.creditCardOperationStatusField;
            }
            set {
                this.creditCardOperationStatusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creditCardTransactionStatus {
            get {
                return this.creditCardTransactionStatusField;
            }
            set {
                this.creditCardTransactionStatusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string instantBuyKey {
            get {
                return this.instantBuyKeyField;
            }
            set {
                this.instantBuyKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string sequentialNumber {
            get {
                return this.sequentialNumberField;
            }
            set {
                this.sequentialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionIdentifier {
            get {
                return this.transactionIdentifierField;
            }
            set {
                this.transactionIdentifierField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionKey {
            get {
                return this.transactionKeyField;
            }
            set {
                this.transactionKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionReference {
            get {
                return this.transactionReferenceField;
            }
            set {
                this.transactionReferenceField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class MundipaggBoletoInfo {
        
        /// <summary>
        /// Details of one boleto transaction, held as an element of MundipaggInfo.boletoInfos. It
        /// shares transactionKey, transactionReference and a status member with the card record but
        /// adds barcode and url. All five members are strings with no checks.
        /// </summary>
        private string barcodeField;
        
        private string transactionKeyField;
        
        private string transactionReferenceField;
        
        /// <summary>
        /// A single status member, where the card record splits its status into separate operation
        /// and transaction members.
        /// </summary>
        private string transactionStatusField;
        
        /// <summary>
        /// A plain string with no Uri parsing, so a malformed value passes through serialization
        /// unchanged.
        /// </summary>
        private string urlField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string barcode {
            get {
                return this.barcodeField;
            }
            set {
                this.barcodeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionKey {
            get {
                return this.transactionKeyField;
            }
            set {
                this.transactionKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionReference {
            get {
                return this.transactionReferenceField;
            }
            set {
                this.transactionReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string transactionStatus {
            get {
                return this.transactionStatusField;
            }
            set {
                this.transactionStatusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class MundipaggInfo {
        
        /// <summary>
        /// Groups one provider order. The order-level keys, reference, status and success flag sit
        /// beside two lists of per-transaction records of different types. OrderInfo holds an array
        /// of these, so one order may carry several groups. Nothing here requires both lists, or
        /// either one, to be present.
        /// </summary>
        private MundipaggBoletoInfo[] boletoInfosField;
        
        private string buyerKeyField;
        
        private MundipaggCreditCardInfo[] creditCardInfosField;
        
        private string merchantKeyField;
        
        /// <summary>
        /// orderKey and orderReference are two separate identifiers, and neither is derived from
        /// OrderInfo.orderId by this code.
        /// </summary>
        private string orderKeyField;
        
        private string orderReferenceField;
        
        private string orderStatusField;
        
        private string requestKeyField;
        
        /// <summary>
        /// A string, not a bool, and nothing converts it. A check such as success == "true" is
        /// case-sensitive and would miss "True".
        /// </summary>
        private string successField;
        
        /// <summary>
        /// A null array and an empty array differ on the wire. Null becomes a nil element, while an
        /// empty array becomes an element with no items, so code iterating this list has to check
        /// for null first.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public MundipaggBoletoInfo[] boletoInfos {
            get {
                return this.boletoInfosField;
            }
            set {
                this.boletoInfosField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string buyerKey {
            get {
                return this.buyerKeyField;
            }
            set {
                this.buyerKeyField = value;
            }
        }
        
        /// <summary>
        /// Independent of boletoInfos. The lengths of the two arrays are unrelated, and no index in
        /// one refers to an entry in the other.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public MundipaggCreditCardInfo[] creditCardInfos {
            get {
                return this.creditCardInfosField;
            }
            set {
                this.creditCardInfosField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string merchantKey {
            get {
                return this.merchantKeyField;
            }
            set {
                this.merchantKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string orderKey {
            get {
                return this.orderKeyField;
            }
            set {
                this.orderKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string orderReference {
            get {
                return this.orderReferenceField;
            }
            set {
                this.orderReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string orderStatus {
            get {
                return this.orderStatusField;
            }
            set {
                this.orderStatusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string requestKey {
            get {
                return this.requestKeyField;
            }
            set {
                this.requestKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class ExtraParamsInfo {
        
        /// <summary>
        /// One key/value pair. OrderInfo.extraParams holds these as an array rather than a
        /// dictionary, so duplicate keys and their order are kept exactly as received. Finding a
        /// key means scanning the array.
        /// </summary>
        private string keyField;
        
        private string valueField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <summary>
        /// A property named value is legal because value is only a contextual keyword. Inside this
        /// property's own setter, the bare word value means the incoming argument, so the
        /// assignment stores the new value rather than reading the property.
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
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class PoloCustomDataInfo {
        
        /// <summary>
        /// Key/param pair with the same two members as PocketCustomDataInfo and CustomDataInfo.
        /// Each is its own SOAP type, so an array of one cannot be assigned where another is
        /// expected, even though the fields line up.
        /// </summary>
        private string keyField;
        
        /// <summary>
        /// Named param rather than value as in ExtraParamsInfo; code handling both kinds of pair
        /// has to map between the two member names.
        /// </summary>
        private string paramField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class PocketCustomDataInfo {
        
        /// <summary>
        /// Same shape as PoloCustomDataInfo, but as a separate type it serializes under its own
        /// type name when used through CommerceItemInfo.pocketCustomDataInfo.
        /// </summary>
        private string keyField;
        
        private string paramField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class FeedstockInfo {
        
        /// <summary>
        /// Descriptive data for a commerce item, referenced through CommerceItemInfo.feedstock. It
        /// is a single object, not an array, so each item has at most one.
        /// </summary>
        private string additionalValueField;
        
        private string colorField;
        
        /// <summary>
        /// color and cssClass are independent strings, and neither is derived from the other here.
        /// </summary>
        private string cssClassField;
        
        /// <summary>
        /// The id is a string and is not checked for uniqueness, so two items may refer to
        /// FeedstockInfo objects that carry the same id.
        /// </summary>
        private string idField;
        
        private string nameField;
        
        /// <summary>
        /// Text, so any sum with an item price needs a parse first, since nothing here converts it.
        /// For "5.00" added to a listPrice of "45.00", the 50.00 total exists only in a consumer's
        /// code.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string additionalValue {
            get {
                return this.additionalValueField;
            }
            set {
                this.additionalValueField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cssClass {
            get {
                return this.cssClassField;
            }
            set {
                this.cssClassField = value;
            }
        }
        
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
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class CustomDataInfo {
        
        /// <summary>
        /// Generic key/param pair used by CommerceItemInfo.customDataInfo. Either member may be
        /// null, and nothing rejects a pair whose key is null.
        /// </summary>
        private string keyField;
        
        private string paramField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class CommerceItemInfo {
        
        /// <summary>
        /// One line of an order, held in OrderInfo.commerceItems. Besides prices and identifiers,
        /// it carries three optional arrays of key/param pairs and three string flags whose names
        /// match them (isCustom, isPoloCustom, isPocketCustom). Flags and arrays are set
        /// independently, so a flag may read one way while the matching array is null or empty. The
        /// nested adjustments and feedstock follow the same null rules as every other member.
        /// </summary>
        private string activePreSaleField;
        
        /// <summary>
        /// Item-level adjustments, separate from OrderInfo.adjustments; the two arrays are never
        /// merged or cross-checked in this code.
        /// </summary>
        private PricingAdjustmentInfo[] adjustmentsField;
        
        private string alignTextField;
        
        private string amountField;
        
        private string commerceItemIdField;
        
        private CustomDataInfo[] customDataInfoField;
        
        /// <summary>
        /// A per-item date kept as text, independent of the order-level dates on OrderInfo.
        /// </summary>
        private string deliveryDateField;
        
        private string discountedField;
        
        /// <summary>
        /// diy2B64 and diy2Json are two separate strings that the class neither decodes nor
        /// compares, so nothing ensures they describe the same thing.
        /// </summary>
        private string diy2B64Field;
        
        private string diy2JsonField;
        
        private FeedstockInfo feedstockField;
        
        private string giftCardField;
        
        private string giftWrapAmountField;
        
        private string giftWrappedField;
        
        private string hasLogoField;
        
        /// <summary>
        /// These flags are text, not bool, so spellings such as "true", "1" or "Y" all pass through
        /// unchanged. A reader has to know which spelling the producer uses.
        /// </summary>
        private string isCustomField;
        
        private string isPocketCustomField;
        
        private string isPoloCustomField;
        
        private string listPriceField;
        
        private string onSaleField;
        
        /// <summary>
        /// peelaGiftCardEmail and peelaGiftCardPrice are kept apart from giftCard, and nothing here
        /// links the three.
        /// </summary>
        private string peelaGiftCardEmailField;
        
        private string peelaGiftCardPriceField;
        
        private PocketCustomDataInfo[] pocketCustomDataInfoField;
        
        private PoloCustomDataInfo[] poloCustomDataInfoField;
        
        private string productIdField;
        
        /// <summary>
        /// Quantity is stored as text, so "0", negative or non-numeric values are all stored and
        /// sent without complaint.
        /// </summary>
        private string quantityField;
        
        /// <summary>
        /// No price member is derived from another. With quantity "2" and listPrice "50.00",
        /// rawTotalPrice is not set to "100.00" unless the producer wrote it, and amount, salePrice
        /// and discounted likewise stay as given.
        /// </summary>
        private string rawTotalPriceField;
        
        private string salePriceField;
        
        private string skuIdField;
        
        private string stateField;
        
        /// <summary>
        /// text and alignText are stored side by side; nothing here applies the alignment or limits
        /// the text length.
        /// </summary>
        private string textField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string activePreSale {
            get {
                return this.activePreSaleField;
            }
            set {
                this.activePreSaleField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments {
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string alignText {
            get {
                return this.alignTextField;
            }
            set {
                this.alignTextField = value;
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
        public string commerceItemId {
            get {
                return this.commerceItemIdField;
            }
            set {
                this.commerceItemIdField = value;
            }
        }
        
        /// <summary>
        /// Each element is a CustomDataInfo, and the array type also allows null elements, so
        /// reading code has to skip them.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public CustomDataInfo[] customDataInfo {
            get {
                return this.customDataInfoField;
            }
            set {
                this.customDataInfoField = value;
            }
        }
        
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
        public string discounted {
            get {
                return this.discountedField;
            }
            set {
                this.discountedField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string diy2B64 {
            get {
                return this.diy2B64Field;
            }
            set {
                this.diy2B64Field = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string diy2Json {
            get {
                return this.diy2JsonField;
            }
            set {
                this.diy2JsonField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public FeedstockInfo feedstock {
            get {
                return this.feedstockField;
            }
            set {
                this.feedstockField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftCard {
            get {
                return this.giftCardField;
            }
            set {
                this.giftCardField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapAmount {
            get {
                return this.giftWrapAmountField;
            }
            set {
                this.giftWrapAmountField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapped {
            get {
                return this.giftWrappedField;
            }
            set {
                this.giftWrappedField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string hasLogo {
            get {
                return this.hasLogoField;
            }
            set {
                this.hasLogoField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isCustom {
            get {
                return this.isCustomField;
            }
            set {
                this.isCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isPocketCustom {
            get {
                return this.isPocketCustomField;
            }
            set {
                this.isPocketCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isPoloCustom {
            get {
                return this.isPoloCustomField;
            }
            set {
                this.isPoloCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string listPrice {
            get {
                return this.listPriceField;
            }
            set {
                this.listPriceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string onSale {
            get {
                return this.onSaleField;
            }
            set {
                this.onSaleField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string peelaGiftCardEmail {
            get {
                return this.peelaGiftCardEmailField;
            }
            set {
                this.peelaGiftCardEmailField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string peelaGiftCardPrice {
            get {
                return this.peelaGiftCardPriceField;
            }
            set {
                this.peelaGiftCardPriceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PocketCustomDataInfo[] pocketCustomDataInfo {
            get {
                return this.pocketCustomDataInfoField;
            }
            set {
                this.pocketCustomDataInfoField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PoloCustomDataInfo[] poloCustomDataInfo {
            get {
                return this.poloCustomDataInfoField;
            }
            set {
                this.poloCustomDataInfoField = value;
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
        public string rawTotalPrice {
            get {
                return this.rawTotalPriceField;
            }
            set {
                this.rawTotalPriceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string salePrice {
            get {
                return this.salePriceField;
            }
            set {
                this.salePriceField = value;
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
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public partial class OrderInfo {
        
        /// <summary>
        /// Root of the graph: every other class in this file is reached from here, and serializing
        /// one OrderInfo writes the whole nested tree. The code requires no member, so an order
        /// with only orderId set still serializes, with all other members written as nil elements.
        /// </summary>
        private PricingAdjustmentInfo[] adjustmentsField;
        
        private CommerceItemInfo[] commerceItemsField;
        
        /// <summary>
        /// completedDate, creationDate, lastModifiedDate and submittedDate are independent strings.
        /// Nothing enforces an order among them, such as creation before submission, or any format.
        /// </summary>
        private string completedDateField;
        
        /// <summary>
        /// cpfCustom, emailCustom, nameCustom and phoneCustom sit at order level beside the user
        /// member, and this class copies nothing between them.
        /// </summary>
        private string cpfCustomField;
        
        private string creationDateField;
        
        private string emailCustomField;
        
        private ExtraParamsInfo[] extraParamsField;
        
        /// <summary>
        /// One message for the whole order, while gift wrapping is flagged per item through
        /// CommerceItemInfo.giftWrapped. Nothing checks that a message exists only when some item
        /// is wrapped.
        /// </summary>
        private string giftWrapMessageField;
        
        private string lastModifiedDateField;
        
        private string masterpassField;
        
        /// <summary>
        /// An array, so one order can hold several provider groups; nothing here ties a group to a
        /// particular entry in paymentGroups.
        /// </summary>
        private MundipaggInfo[] mundipaggInfosField;
        
        private string nameCustomField;
        
        /// <summary>
        /// The order's identifier is optional to the serializer like every other member, so a null
        /// orderId is written as nil.
        /// </summary>
        private string orderIdField;
        
        private PaymentGroupInfo[] paymentGroupsField;
        
        private string phoneCustomField;
        
        private ShippingGroupInfo[] shippingGroupsField;
        
        private string siteIdField;
        
        /// <summary>
        /// Plain text with no Uri parsing or format check.
        /// </summary>
        private string sourceUrlField;
        
        /// <summary>
        /// Order state as free text; no set of allowed values is defined in this class.
        /// </summary>
        private string stateField;
        
        private string submittedDateField;
        
        private TimelineInfo[] timelineInfosField;
        
        private UserInfo userField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments {
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public CommerceItemInfo[] commerceItems {
            get {
                return this.commerceItemsField;
            }
            set {
                // Stores the caller's array itself, not a copy. Changing its elements after
                // assignment changes what this order serializes.
                this.commerceItemsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string completedDate {
            get {
                return this.completedDateField;
            }
            set {
                this.completedDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cpfCustom {
            get {
                return this.cpfCustomField;
            }
            set {
                this.cpfCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string emailCustom {
            get {
                return this.emailCustomField;
            }
            set {
                this.emailCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ExtraParamsInfo[] extraParams {
            get {
                return this.extraParamsField;
            }
            set {
                this.extraParamsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapMessage {
            get {
                return this.giftWrapMessageField;
            }
            set {
                this.giftWrapMessageField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string lastModifiedDate {
            get {
                return this.lastModifiedDateField;
            }
            set {
                this.lastModifiedDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string masterpass {
            get {
                return this.masterpassField;
            }
            set {
                this.masterpassField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public MundipaggInfo[] mundipaggInfos {
            get {
                return this.mundipaggInfosField;
            }
            set {
                this.mundipaggInfosField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string nameCustom {
            get {
                return this.nameCustomField;
            }
            set {
                this.nameCustomField = value;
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
        public PaymentGroupInfo[] paymentGroups {
            get {
                return this.paymentGroupsField;
            }
            set {
                this.paymentGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string phoneCustom {
            get {
                return this.phoneCustomField;
            }
            set {
                this.phoneCustomField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ShippingGroupInfo[] shippingGroups {
            get {
                return this.shippingGroupsField;
            }
            set {
                this.shippingGroupsField = value;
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
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string sourceUrl {
            get {
                return this.sourceUrlField;
            }
            set {
                this.sourceUrlField = value;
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
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string submittedDate {
            get {
                return this.submittedDateField;
            }
            set {
                this.submittedDateField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public TimelineInfo[] timelineInfos {
            get {
                return this.timelineInfosField;
            }
            set {
                this.timelineInfosField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public UserInfo user {
            get {
                // Returns the same object each time, so edits made through the returned reference
                // change this order directly.
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
}
