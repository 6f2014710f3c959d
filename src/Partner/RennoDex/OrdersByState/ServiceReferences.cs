/*
 * Declares the serializable contracts and client proxies used to exchange order, product and user
 * data with remote SOAP services. The order types in the first namespace use SOAP-encoded
 * serialization. They nest CommerceItemInfo lines and key/param pairs under OrderInfo, and carry
 * every scalar as a string. Each client class builds its Url from a caller-supplied host and a
 * fixed path, and sets a per-instance Timeout. Each client exposes one call, which sends its
 * arguments through SoapHttpClientProtocol.Invoke and casts the first result. That call rethrows
 * any failure as a plain Exception with the original kept as InnerException. The clients share no
 * state, so instances can be created in any order and each is configured fully by its constructor.
 */
namespace Galritec.Partner.RennoDex.OrdersByState {
    using System.Xml.Serialization;
    using System;
    using Galritec.Partner.RennoDex.Order;

    /// <summary>
    /// Holds one key/param string pair for a commerce item's poloCustomDataInfo array. It has the
    /// same shape as PocketCustomDataInfo and CustomDataInfo, but each is a separate SOAP type, so
    /// each array is serialized and read under its own type name. The types are not interchangeable
    /// in code.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class PoloCustomDataInfo
{
        private string keyField;

        private string paramField;

        /// <summary>
        /// IsNullable=true makes a null value serialize as an element marked nil instead of being
        /// left out. Every property of the order types in this namespace uses the same setting, so
        /// a nil or absent element reads back as null.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key
{
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param
{
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }

    /// <summary>
    /// Holds one key/param string pair for CommerceItemInfo.pocketCustomDataInfo. It has the same
    /// layout as the polo and general custom data types, but it is a distinct SOAP type, so it
    /// cannot be placed in the other arrays.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class PocketCustomDataInfo
{
        private string keyField;

        private string paramField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key
{
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param
{
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }

    /// <summary>
    /// Holds a single object hung off CommerceItemInfo.feedstock. All five members are nullable
    /// strings that pass through unparsed, so color and cssClass are plain text here. No check ties
    /// them to any format.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class FeedstockInfo
{
        private string additionalValueField;

        private string colorField;

        private string cssClassField;

        private string idField;

        private string nameField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string additionalValue
{
            get {
                return this.additionalValueField;
            }
            set {
                this.additionalValueField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string color
{
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cssClass
{
            get {
                return this.cssClassField;
            }
            set {
                this.cssClassField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string id
{
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string name
{
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <summary>
    /// Holds the general key/param pair used by CommerceItemInfo.customDataInfo, alongside the
    /// separate polo and pocket arrays. Nothing here enforces unique keys, so a response may
    /// contain the same key more than once.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class CustomDataInfo
{
        private string keyField;

        private string paramField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string key
{
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string param
{
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }

    /// <summary>
    /// Describes one line of an order. Amounts, prices, quantity, dates and yes/no flags such as
    /// onSale or giftWrapped are all strings, so any arithmetic or comparison must parse them
    /// first. For example, quantity "2" and salePrice "49.90" stay text until the caller converts
    /// them. Arrays can be null rather than empty when the response carries nil or no element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class CommerceItemInfo
{
        private string activePreSaleField;

        /// <summary>
        /// These are adjustments for this line only. OrderInfo.adjustments holds order-level
        /// adjustments as a separate array, and nothing here sums or reconciles the two.
        /// </summary>
        private PricingAdjustmentInfo[] adjustmentsField;

        private string alignTextField;

        private string amountField;

        private string commerceItemIdField;

        private CustomDataInfo[] customDataInfoField;

        private string deliveryDateField;

        private string discountedField;

        /// <summary>
        /// diy2B64 and diy2Json are stored as raw strings. The serializer passes their text through
        /// unchanged, and nothing in this class decodes or validates it.
        /// </summary>
        private string diy2B64Field;

        private string diy2JsonField;

        /// <summary>
        /// This is a single FeedstockInfo rather than an array. It is null when the response has no
        /// such element, so readers must check before dereferencing.
        /// </summary>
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

        /// <summary>
        /// Quantity is text, not a number. A value such as "3" must be converted by the caller, and
        /// non-numeric text deserializes without error here, so conversion failures surface later.
        /// </summary>
        private string quantityField;

        private string rawTotalPriceField;

        private string salePriceField;

        private string skuIdField;

        /// <summary>
        /// This is the state of this line only. OrderInfo.state is a separate field, and no code
        /// keeps the two consistent.
        /// </summary>
        private string stateField;

        private string textField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string activePreSale
{
            get {
                return this.activePreSaleField;
            }
            set {
                this.activePreSaleField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments
{
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string alignText
{
            get {
                return this.alignTextField;
            }
            set {
                this.alignTextField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string amount
{
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string commerceItemId
{
            get {
                return this.commerceItemIdField;
            }
            set {
                this.commerceItemIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public CustomDataInfo[] customDataInfo
{
            get {
                return this.customDataInfoField;
            }
            set {
                this.customDataInfoField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string deliveryDate
{
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string discounted
{
            get {
                return this.discountedField;
            }
            set {
                this.discountedField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string diy2B64
{
            get {
                return this.diy2B64Field;
            }
            set {
                this.diy2B64Field = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string diy2Json
{
            get {
                return this.diy2JsonField;
            }
            set {
                this.diy2JsonField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public FeedstockInfo feedstock
{
            get {
                return this.feedstockField;
            }
            set {
                this.feedstockField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftCard
{
            get {
                return this.giftCardField;
            }
            set {
                this.giftCardField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapAmount
{
            get {
                return this.giftWrapAmountField;
            }
            set {
                this.giftWrapAmountField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapped
{
            get {
                return this.giftWrappedField;
            }
            set {
                this.giftWrappedField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string hasLogo
{
            get {
                return this.hasLogoField;
            }
            set {
                this.hasLogoField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isCustom
{
            get {
                return this.isCustomField;
            }
            set {
                this.isCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isPocketCustom
{
            get {
                return this.isPocketCustomField;
            }
            set {
                this.isPocketCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string isPoloCustom
{
            get {
                return this.isPoloCustomField;
            }
            set {
                this.isPoloCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string listPrice
{
            get {
                return this.listPriceField;
            }
            set {
                this.listPriceField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string onSale
{
            get {
                return this.onSaleField;
            }
            set {
                this.onSaleField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string peelaGiftCardEmail
{
            get {
                return this.peelaGiftCardEmailField;
            }
            set {
                this.peelaGiftCardEmailField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string peelaGiftCardPrice
{
            get {
                return this.peelaGiftCardPriceField;
            }
            set {
                this.peelaGiftCardPriceField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PocketCustomDataInfo[] pocketCustomDataInfo
{
            get {
                return this.pocketCustomDataInfoField;
            }
            set {
                this.pocketCustomDataInfoField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PoloCustomDataInfo[] poloCustomDataInfo
{
            get {
                return this.poloCustomDataInfoField;
            }
            set {
                this.poloCustomDataInfoField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string productId
{
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string quantity
{
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string rawTotalPrice
{
            get {
                return this.rawTotalPriceField;
            }
            set {
                this.rawTotalPriceField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string salePrice
{
            get {
                return this.salePriceField;
            }
            set {
                this.salePriceField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string skuId
{
            get {
                return this.skuIdField;
            }
            set {
                this.skuIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string state
{
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string text
{
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    /// <summary>
    /// Forms the root of an exported order. It groups commerce items, payment, shipping,
    /// adjustments, timeline entries and the user, each as its own nullable member. Dates are
    /// strings with no parsing, so their format is whatever the service sends and comparisons must
    /// parse them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class OrderInfo
{
        /// <summary>
        /// These are order-level adjustments, kept apart from the per-line adjustments on each
        /// CommerceItemInfo.
        /// </summary>
        private PricingAdjustmentInfo[] adjustmentsField;

        /// <summary>
        /// Holds the order's lines. Each element carries its own nested arrays, and the whole array
        /// may be null, so iteration needs a null check.
        /// </summary>
        private CommerceItemInfo[] commerceItemsField;

        private string completedDateField;

        /// <summary>
        /// cpfCustom, emailCustom, nameCustom and phoneCustom are independent strings on the order.
        /// Nothing here keeps them in step with the values inside user.
        /// </summary>
        private string cpfCustomField;

        private string creationDateField;

        private string emailCustomField;

        private ExtraParamsInfo[] extraParamsField;

        private string giftWrapMessageField;

        private string lastModifiedDateField;

        private string masterpassField;

        /// <summary>
        /// mundipaggInfos is an array of that type as it stands. Like every array here, it may be
        /// null.
        /// </summary>
        private MundipaggInfo[] mundipaggInfosField;

        private string nameCustomField;

        private string orderIdField;

        private PaymentGroupInfo[] paymentGroupsField;

        private string phoneCustomField;

        private ShippingGroupInfo[] shippingGroupsField;

        private string siteIdField;

        private string sourceUrlField;

        private string stateField;

        private string submittedDateField;

        /// <summary>
        /// Holds timeline entries as an array. No ordering is imposed by this class, so entries
        /// keep whatever order the response gives.
        /// </summary>
        private TimelineInfo[] timelineInfosField;

        /// <summary>
        /// Holds the order's user as a single object. It reads as null when the response has no
        /// user element.
        /// </summary>
        private UserInfo userField;

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PricingAdjustmentInfo[] adjustments
{
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public CommerceItemInfo[] commerceItems
{
            get {
                return this.commerceItemsField;
            }
            set {
                this.commerceItemsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string completedDate
{
            get {
                return this.completedDateField;
            }
            set {
                this.completedDateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cpfCustom
{
            get {
                return this.cpfCustomField;
            }
            set {
                this.cpfCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string creationDate
{
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string emailCustom
{
            get {
                return this.emailCustomField;
            }
            set {
                this.emailCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ExtraParamsInfo[] extraParams
{
            get {
                return this.extraParamsField;
            }
            set {
                this.extraParamsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string giftWrapMessage
{
            get {
                return this.giftWrapMessageField;
            }
            set {
                this.giftWrapMessageField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string lastModifiedDate
{
            get {
                return this.lastModifiedDateField;
            }
            set {
                this.lastModifiedDateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string masterpass
{
            get {
                return this.masterpassField;
            }
            set {
                this.masterpassField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public MundipaggInfo[] mundipaggInfos
{
            get {
                return this.mundipaggInfosField;
            }
            set {
                this.mundipaggInfosField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string nameCustom
{
            get {
                return this.nameCustomField;
            }
            set {
                this.nameCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string orderId
{
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public PaymentGroupInfo[] paymentGroups
{
            get {
                return this.paymentGroupsField;
            }
            set {
                this.paymentGroupsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string phoneCustom
{
            get {
                return this.phoneCustomField;
            }
            set {
                this.phoneCustomField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public ShippingGroupInfo[] shippingGroups
{
            get {
                return this.shippingGroupsField;
            }
            set {
                this.shippingGroupsField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string siteId
{
            get {
                return this.siteIdField;
            }
            set {
                this.siteIdField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string sourceUrl
{
            get {
                return this.sourceUrlField;
            }
            set {
                this.sourceUrlField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string state
{
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string submittedDate
{
            get {
                return this.submittedDateField;
            }
            set {
                this.submittedDateField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public TimelineInfo[] timelineInfos
{
            get {
                return this.timelineInfosField;
            }
            set {
                this.timelineInfosField = value;
            }
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public UserInfo user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
}

namespace Galritec.Partner.RennoDex.OmniServico {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System;

    /// <summary>
    /// Acts as the client for the product lookup on the OmniServico endpoint, using
    /// document/literal SOAP. The binding name and namespace in the attribute must match the
    /// service's contract for the call to be routed. DesignerCategory "code" makes designers open
    /// this class as code.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IOmniServico", Namespace="http://tempuri.org/")]
    public class OmniServico : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// serverAddress is inserted between the http scheme and the fixed service path. It must
        /// therefore be a host or host:port with no scheme or trailing slash. For example,
        /// "myhost:8080" gives an http Url on port 8080 ending in the OmniServico.svc path.
        /// </summary>
        public OmniServico(string serverAddress) {
            this.Url = String.Format("http://{0}/IxmetoOmni/OmniServico.svc", serverAddress);
            // Timeout is in milliseconds, so 30000 is 30 seconds for each call on this instance.
            // When it expires the call throws, and GetProduto wraps that error.
            this.Timeout = 30000;
        }
        
        /// <summary>
        /// Document/literal wrapped style sends codigoBarra as a child element of a GetProduto
        /// wrapper in the request namespace. The action URI must match the service exactly, or the
        /// call is rejected as a SOAP fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IOmniServico/GetProduto", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PedidoItem GetProduto([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string codigoBarra) {
                try {
                    // Invoke returns an object array whose index 0 is the method's return value. A
                    // nil response yields a null PedidoItem, because casting null succeeds.
                    return ((PedidoItem)(this.Invoke("GetProduto", new object[] { codigoBarra})[0]));
                } catch(Exception exUser) {
                    throw new Exception("Erro no método IXMETO IxmetoOmni/getUserByEmail.", exUser);
                }
        }
    }
    
    /// <summary>
    /// Represents a product item returned by GetProduto. Strings are nullable, while Quantidade and
    /// Valor are value types. Each value type has a Specified flag so that an absent element can be
    /// told apart from zero.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixmeto.Dominio.Modelo")]
    public class PedidoItem {
        
        private string codigoBarraField;
        
        private string codigoBarraEcommField;
        
        private string codigoProdutoField;
        
        private string corProdutoField;
        
        private string descricaoField;
        
        private string descricaoCorField;
        
        private string gradeField;
        
        private int quantidadeField;
        
        /// <summary>
        /// This flag backs QuantidadeSpecified and defaults to false on a new instance.
        /// </summary>
        private bool quantidadeFieldSpecified;
        
        private string tamanhoField;
        
        private string unidadeField;
        
        private decimal valorField;
        
        private bool valorFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodigoBarra {
            get {
                return this.codigoBarraField;
            }
            set {
                this.codigoBarraField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodigoBarraEcomm {
            get {
                return this.codigoBarraEcommField;
            }
            set {
                this.codigoBarraEcommField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodigoProduto {
            get {
                return this.codigoProdutoField;
            }
            set {
                this.codigoProdutoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CorProduto {
            get {
                return this.corProdutoField;
            }
            set {
                this.corProdutoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DescricaoCor {
            get {
                return this.descricaoCorField;
            }
            set {
                this.descricaoCorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Grade {
            get {
                return this.gradeField;
            }
            set {
                this.gradeField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer pairs this property with QuantidadeSpecified. When reading, the flag
        /// becomes true only if a Quantidade element was present, so an absent element leaves 0 and
        /// false. When writing, the element is emitted only if the flag is true.
        /// </summary>
        public int Quantidade {
            get {
                return this.quantidadeField;
            }
            set {
                this.quantidadeField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore stops the flag itself from being serialized as an element. The serializer
        /// still uses it to decide whether Quantidade is present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantidadeSpecified {
            get {
                return this.quantidadeFieldSpecified;
            }
            set {
                this.quantidadeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tamanho {
            get {
                return this.tamanhoField;
            }
            set {
                this.tamanhoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Unidade {
            get {
                return this.unidadeField;
            }
            set {
                this.unidadeField = value;
            }
        }
        
        /// <summary>
        /// Valor follows the same Specified pattern through ValorSpecified. The element text is
        /// read as an XML decimal with a dot separator regardless of culture, so "59.90" becomes
        /// 59.90m.
        /// </summary>
        public decimal Valor {
            get {
                return this.valorField;
            }
            set {
                this.valorField = value;
            }
        }
        
        /// <summary>
        /// A caller building a PedidoItem to send must set this to true, or Valor is left out of
        /// the XML even when it is non-zero.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValorSpecified {
            get {
                return this.valorFieldSpecified;
            }
            set {
                this.valorFieldSpecified = value;
            }
        }
    }
}

namespace Galritec.Partner.RennoDex.OmniProduto {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System;

    /// <summary>
    /// Acts as the client for GetProdutoOmni on the first PesquisaProduto asmx endpoint. It uses
    /// document/literal SOAP and returns a Produto.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PesquisaProdutoSoap", Namespace="http://tempuri.org/")]
    public class OmniProduto : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public OmniProduto(string serverAddress) {
            // Follows the same host rule as OmniServico: serverAddress is host or host:port only,
            // placed before the fixed path.
            this.Url = String.Format("http://{0}/IxmetoWebServiceGalritec/PesquisaProduto.asmx", serverAddress);
            // Timeout is 10 seconds, a third of the 30 seconds used by OmniServico and
            // ImportUserService.
            this.Timeout = 10000;
        }

        /// <summary>
        /// The request wrapper carries skuId and tabPreco as child elements in parameter order,
        /// under the action URI given here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetProdutoOmni", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Produto GetProdutoOmni(string skuId, string tabPreco) {
                try {
                    // The object array must list the arguments in the same order as the method's
                    // parameters, because Invoke maps them to the request elements by position.
                    return ((Produto)(this.Invoke("GetProdutoOmni", new object[] {
                                skuId,
                                tabPreco})[0]));
                } catch(Exception exUser) {
                    // Any failure is rethrown as a base Exception with the original as
                    // InnerException, just as the other clients do.
                    throw new Exception("Erro no método IXMETO IxmetoWebServiceGalritec/PesquisaProduto.", exUser);
                }
        }
    }

    /// <summary>
    /// Represents a product result with no IsNullable or Specified members. A missing string
    /// element reads as null, a missing Preco as 0m and a missing Oficina as false. A price that
    /// was not sent therefore cannot be distinguished from a price of zero.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Produto {
        
        private string codigoProdutoField;
        
        private string corProdutoField;
        
        private string tamanhoField;
        
        private string codigoBarraField;
        
        private string codigoBarraEcommField;
        
        private string descricaoField;
        
        private string descricaoCorField;
        
        private string gradeField;
        
        private string unidadeField;
        
        /// <summary>
        /// TabelaPreco is returned as a string. Nothing in this class checks that it matches the
        /// tabPreco argument sent in the request.
        /// </summary>
        private string tabelaPrecoField;
        
        /// <summary>
        /// Preco defaults to 0m until the serializer sets it from a present element.
        /// </summary>
        private decimal precoField;
        
        private bool oficinaField;
        
        public string CodigoProduto {
            get {
                return this.codigoProdutoField;
            }
            set {
                this.codigoProdutoField = value;
            }
        }
        
        public string CorProduto {
            get {
                return this.corProdutoField;
            }
            set {
                this.corProdutoField = value;
            }
        }
        
        public string Tamanho {
            get {
                return this.tamanhoField;
            }
            set {
                this.tamanhoField = value;
            }
        }
        
        public string CodigoBarra {
            get {
                return this.codigoBarraField;
            }
            set {
                this.codigoBarraField = value;
            }
        }
        
        public string CodigoBarraEcomm {
            get {
                return this.codigoBarraEcommField;
            }
            set {
                this.codigoBarraEcommField = value;
            }
        }
        
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }
        
        public string DescricaoCor {
            get {
                return this.descricaoCorField;
            }
            set {
                this.descricaoCorField = value;
            }
        }
        
        public string Grade {
            get {
                return this.gradeField;
            }
            set {
                this.gradeField = value;
            }
        }
        
        public string Unidade {
            get {
                return this.unidadeField;
            }
            set {
                this.unidadeField = value;
            }
        }
        
        public string TabelaPreco {
            get {
                return this.tabelaPrecoField;
            }
            set {
                this.tabelaPrecoField = value;
            }
        }
        
        public decimal Preco {
            get {
                return this.precoField;
            }
            set {
                this.precoField = value;
            }
        }
        
        public bool Oficina {
            get {
                return this.oficinaField;
            }
            set {
                this.oficinaField = value;
            }
        }
    }

    /// <summary>
    /// Acts as the V2 client. It uses the same binding name and SOAP action as OmniProduto but
    /// targets the PesquisaProdutoV2 path and deserializes the response as ProdutoV2.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PesquisaProdutoSoap", Namespace="http://tempuri.org/")]
    public class OmniProdutoV2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public OmniProdutoV2(string serverAddress) {
            this.Url = String.Format("http://{0}/IxmetoWebServiceGalritec/PesquisaProdutoV2.asmx", serverAddress);
            // 10 seconds. As in OmniProduto, a timeout is wrapped by the catch in GetProdutoOmni.
            this.Timeout = 10000;
        }

        /// <summary>
        /// The action string is identical to OmniProduto's, so the endpoint path alone determines
        /// which service answers.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetProdutoOmni", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProdutoV2 GetProdutoOmni(string skuId, string tabPreco) {
                try {
                    return ((ProdutoV2)(this.Invoke("GetProdutoOmni", new object[] {
                                skuId,
                                tabPreco})[0]));
                } catch(Exception exUser) {
                    // Any failure, including a timeout or a SOAP fault, is rethrown as in
                    // OmniProduto.GetProdutoOmni, with the original kept as InnerException.
                    throw new Exception("Erro no método IXMETO IxmetoWebServiceGalritec/PesquisaProdutoV2.", exUser);
                }
        }
    }

    /// <summary>
    /// ProdutoV2 extends Produto with one extra bool. XmlSerializer writes and reads inherited
    /// members before Bazar, and an instance can be passed anywhere a Produto is expected.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ProdutoV2 : Produto {
        
        private bool bazarField;
        
        /// <summary>
        /// A missing element reads as false.
        /// </summary>
        public bool Bazar {
            get {
                return this.bazarField;
            }
            set {
                this.bazarField = value;
            }
        }
    }
}

namespace Galritec.Partner.RennoDex.User {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System;

    /// <summary>
    /// Acts as the client for importUserInfo, using RPC-style SOAP-encoded messages. SoapInclude
    /// registers ErrorInfo and AddressInfo with the encoded serializer so those types can be
    /// written and read in the payload.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ImportUserInfoSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(AddressInfo))]
    public class ImportUserService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public ImportUserService(string serverAddress) {
            // serverAddress must again be host or host:port only. The rest of the path is fixed.
            this.Url = String.Format("http://{0}/integracaoAtgGalritec/importUserInfo/importUserInfo/importUserInfo", serverAddress);
            // Timeout is 30 seconds per call, as in OmniServico.
            this.Timeout = 30000;
        }
        
        /// <summary>
        /// The empty action string sends an empty SOAPAction header. In RPC style, the user
        /// argument becomes a parameter element of the call, and the result is read from the
        /// response part named return.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ResultInfo importUserInfo(UserInfo user) {
                try {
                    // The single UserInfo argument is serialized with its nested addresses array.
                    // The first element of Invoke's result is cast to ResultInfo, and a nil result
                    // becomes null.
                    return ((ResultInfo)(this.Invoke("importUserInfo", new object[] { user})[0]));
                } catch(Exception exUser) {
                    // All failures reach the caller as a base Exception. The original error, such
                    // as a timeout or SOAP fault, is kept as InnerException.
                    throw new Exception("Erro no método ATG integracaoAtgGalritec/importUserInfo.", exUser);
                }
        }
    }

    /// <summary>
    /// Represents a user record sent to importUserInfo. Besides the input fields, it carries errors
    /// and success as plain members, so the same type can hold outcome information. All members are
    /// nullable and are left as null when absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.atg.com/com.ixmeto.galritec.info.user")]
    public class UserInfo {
        
        /// <summary>
        /// addresses is an array of AddressInfo, which is serialized as an encoded type through the
        /// SoapInclude on ImportUserService.
        /// </summary>
        private AddressInfo[] addressesField;
        
        private string cellPhoneField;
        
        private string cpfField;
        
        private string emailField;
        
        /// <summary>
        /// errors is a string array that can be null rather than empty when no element is present.
        /// </summary>
        private string[] errorsField;
        
        private string firstNameField;
        
        private string genderField;
        
        private string idField;
        
        private string lastNameField;
        
        private string phoneNumberField;
        
        /// <summary>
        /// success is text, not a bool. Callers must compare the string themselves, and null means
        /// no value was received.
        /// </summary>
        private string successField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public AddressInfo[] addresses {
            get {
                return this.addressesField;
            }
            set {
                this.addressesField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cellPhone {
            get {
                return this.cellPhoneField;
            }
            set {
                this.cellPhoneField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cpf {
            get {
                return this.cpfField;
            }
            set {
                this.cpfField = value;
            }
        }
        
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
        public string[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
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
        public string gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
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
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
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

    /// <summary>
    /// Holds an id and message pair in the result namespace. ImportUserService registers it through
    /// SoapInclude so the encoded serializer can read it where it appears in a response.
    /// </summary>
    [System.SerializableAttribute()]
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
}
