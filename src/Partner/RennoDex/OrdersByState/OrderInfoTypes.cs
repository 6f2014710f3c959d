namespace Galritec.Partner.RennoDex.OrdersByState
{

    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class PricingAdjustmentInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string coupon
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string description
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string promotion
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string quantity
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string total
        {
            get;
            set;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.profile")]
    public class UserInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string RSocial
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string cellPhone
        {
            get;
            set;
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string cnpj
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string cpf
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string dateOfBirth
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string daytimeTelephoneNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string email
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string fantasyName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string firstName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string gender
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string ie
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string isSeller
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string lastName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string nickname
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string phoneNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string registrationDate
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string rg
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string userId
        {
            get;
            set;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class TimelineInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string datetime
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string deliveryDateAfter
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string deliveryDateBefore
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string id
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string justification
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orderId
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string stateAfter
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string stateBefore
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string type
        {
            get;
            set;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class ShippingGroupInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string address1
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string address2
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string address3
        {
            get;
            set;
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public PricingAdjustmentInfo[] adjustments
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string amount
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string cellphoneNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string city
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string complement
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string country
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string email
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string faxNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string firstName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string[] giftCardCodes
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string homeNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string jobTitle
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string lastName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string neighborhood
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string phoneNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string postalCode
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string rawShipping
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string reference
        {
            get;
            set;
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string shippingMethod
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string state
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string trackingNumber
        {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class PaymentGroupInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string amount
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string boletoExpirationDate
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string boletoType
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string cardVerificationNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string creditCardNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string creditCardType
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string expirationDayOfMonth
        {
            get;
            set;
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string expirationMonth
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string expirationYear
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string giftCardCode
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string installmentAmount
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string installmentDiff
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string installmentQuant
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string paymentMethod
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string peelaGiftCardNumber
        {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class MundipaggCreditCardInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string acquirerMessage
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string acquirerName
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string acquirerReturnCode
        {
            get;
            set;
        }

        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string authorizationCode
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string creditCardOperation
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string creditCardOperationStatus
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string creditCardTransactionStatus
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string dueDate
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string instantBuyKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string sequentialNumber
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionIdentifier
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionReference
        {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class MundipaggBoletoInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string barcode
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionReference
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string transactionStatus
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string url
        {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class MundipaggInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public MundipaggBoletoInfo[] boletoInfos
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string buyerKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public MundipaggCreditCardInfo[] creditCardInfos
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string merchantKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orderKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orderReference
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string orderStatus
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string requestKey
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string success
        {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace = "http://www.atg.com/com.ixmeto.epub.exports.info.order")]
    public class ExtraParamsInfo
    {
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string key
        {
            get;
            set;
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
        public string value
        {
            get;
            set;
        }
    }
}
