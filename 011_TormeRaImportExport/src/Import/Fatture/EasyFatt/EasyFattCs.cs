#pragma warning disable 1591

namespace TormeRa.ImportExport.Import.Fatture.EasyFatt {
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompanyType {
        
        private string _name;
        
        private string _address;

        private string _postcode;

        private string _city;

        private string _province;

        private string _country;

        private string _fiscalCode;

        private string _vatCode;

        private string _tel;

        private string _fax;

        private string _email;

        private string _homePage;

        /// <remarks/>
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this._address;
            }
            set {
                this._address = value;
            }
        }
        
        /// <remarks/>
        public string Postcode {
            get {
                return this._postcode;
            }
            set {
                this._postcode = value;
            }
        }
        
        /// <remarks/>
        public string City {
            get {
                return this._city;
            }
            set {
                this._city = value;
            }
        }
        
        /// <remarks/>
        public string Province {
            get {
                return this._province;
            }
            set {
                this._province = value;
            }
        }
        
        /// <remarks/>
        public string Country {
            get {
                return this._country;
            }
            set {
                this._country = value;
            }
        }
        
        /// <remarks/>
        public string FiscalCode {
            get {
                return this._fiscalCode;
            }
            set {
                this._fiscalCode = value;
            }
        }
        
        /// <remarks/>
        public string VatCode {
            get {
                return this._vatCode;
            }
            set {
                this._vatCode = value;
            }
        }

        /// <remarks/>
        public string Tel {
            get {
                return this._tel;
            }
            set {
                this._tel = value;
            }
        }
        
        /// <remarks/>
        public string Fax {
            get {
                return this._fax;
            }
            set {
                this._fax = value;
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this._email;
            }
            set {
                this._email = value;
            }
        }
        
        /// <remarks/>
        public string HomePage {
            get {
                return this._homePage;
            }
            set {
                this._homePage = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentType {
        
        private DocumentTypeDocumentType _documentType1;
        
        private System.DateTime _date;
        
        private System.Nullable<int> _number;
        
        private string _numbering;
        
        private string _customerName;
        
        private string _customerCode;

        private string _customerWebLogin;

        private string _customerAddress;

        private string _customerPostcode;

        private string _customerCity;

        private string _customerProvince;

        private string _customerCountry;

        private string _customerFiscalCode;

        private string _customerVatCode;

        private string _customerReference;

        private string _customerTel;

        private string _customerCellPhone;

        private string _customerFax;

        private string _customerEmail;

        private string _customerPec;

        private string _deliveryName;

        private string _deliveryAddress;

        private string _deliveryPostcode;

        private string _deliveryCity;

        private string _deliveryProvince;

        private string _deliveryCountry;

        private string _warehouse;

        private string _costDescription;

        private DocumentTypeCostVatCode _costVatCode;

        private decimal _costAmount;

        private decimal _totalWithoutTax;

        private decimal _vatAmount;

        private decimal _withholdingTaxAmount;

        private decimal _withholdingTaxAmountB;

        private decimal _total;

        private string _priceList;

        private System.Nullable<bool> _pricesIncludeVat;
        
        private decimal _withholdingTaxPerc;
        
        private decimal _withholdingTaxPerc2;
        
        private string _withholdingTaxNameB;
        
        private string _contribDescription;
        
        private decimal _contribPerc;
        
        private System.Nullable<bool> _contribSubjectToWithholdingTax;
        
        private decimal _contribAmount;
        
        private decimal _contribVatCode;
        
        private string _paymentName;
        
        private string _paymentBank;
        
        private string _customField1;
        
        private string _customField2;
        
        private string _customField3;
        
        private string _customField4;
        
        private string _footNotes;
        
        private string _salesAgent;
        
        private System.Nullable<bool> _delayedVat;
        
        private string _delayedVatDesc;
        
        private System.Nullable<bool> _delayedVatDueWithinOneYear;
        
        private decimal _paymentAdvanceAmount;
        
        private string _carrier;
        
        private string _transportReason;
        
        private string _goodsAppearance;
        
        private string _transportDateTime;
        
        private string _shipmentTerms;
        
        private double _transportedWeight;
        
        private string _trackingNumber;
        
        private string _internalComment;
        
        private System.Nullable<int> _numOfPieces;
        
        private System.DateTime _expectedConclusionDate;
        
        private string _docReference;
        
        private System.Collections.Generic.List<RowType> _rows;
        
        private System.Collections.Generic.List<PaymentType> _payments;

        public DocumentType() {
            this._payments = new System.Collections.Generic.List<PaymentType>();
            this._rows = new System.Collections.Generic.List<RowType>();
            this._costVatCode = new DocumentTypeCostVatCode();
            this._documentType1 = DocumentTypeDocumentType.C;
            this._costAmount = ((decimal)(0));
            this._totalWithoutTax = ((decimal)(0));
            this._vatAmount = ((decimal)(0));
            this._withholdingTaxAmount = ((decimal)(0));
            this._withholdingTaxAmountB = ((decimal)(0));
            this._withholdingTaxPerc = ((decimal)(0));
            this._withholdingTaxPerc2 = ((decimal)(0));
            this._contribPerc = ((decimal)(0));
            this._contribSubjectToWithholdingTax = false;
            this._contribAmount = ((decimal)(0));
            this._contribVatCode = ((decimal)(0));
            this._paymentAdvanceAmount = ((decimal)(0));
            this._transportedWeight = ((double)(0));
            this._numOfPieces = 0;
            this._expectedConclusionDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DocumentType")]
        public DocumentTypeDocumentType DocumentType1 {
            get {
                return this._documentType1;
            }
            set {
                this._documentType1 = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Date {
            get {
                return this._date;
            }
            set {
                this._date = value;
            }
        }
        
        /// <remarks/>
        public int Number {
            get {
                if ((this._number != null)) {
                    return this._number.Value;
                }
                else {
                    return default(int);
                }
            }
            set {
                this._number = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberSpecified {
            get {
                return _number != null;
            }
            set {
                if (value == false)
                    _number = null;
            }
        }
        
        /// <remarks/>
        public string Numbering {
            get {
                return this._numbering;
            }
            set {
                this._numbering = value;
            }
        }
        
        /// <remarks/>
        public string CustomerName {
            get {
                return this._customerName;
            }
            set {
                this._customerName = value;
            }
        }
        
        /// <remarks/>
        public string CustomerCode {
            get {
                return this._customerCode;
            }
            set {
                this._customerCode = value;
            }
        }

        /// <remarks/>
        public string CustomerWebLogin {
            get {
                return this._customerWebLogin;
            }
            set {
                this._customerWebLogin = value;
            }
        }
        
        /// <remarks/>
        public string CustomerAddress {
            get {
                return this._customerAddress;
            }
            set {
                this._customerAddress = value;
            }
        }
        
        /// <remarks/>
        public string CustomerPostcode {
            get {
                return this._customerPostcode;
            }
            set {
                this._customerPostcode = value;
            }
        }
        
        /// <remarks/>
        public string CustomerCity {
            get {
                return this._customerCity;
            }
            set {
                this._customerCity = value;
            }
        }
        
        /// <remarks/>
        public string CustomerProvince {
            get {
                return this._customerProvince;
            }
            set {
                this._customerProvince = value;
            }
        }
        
        /// <remarks/>
        public string CustomerCountry {
            get {
                return this._customerCountry;
            }
            set {
                this._customerCountry = value;
            }
        }
        
        /// <remarks/>
        public string CustomerFiscalCode {
            get {
                return this._customerFiscalCode;
            }
            set {
                this._customerFiscalCode = value;
            }
        }
        
        /// <remarks/>
        public string CustomerVatCode {
            get {
                return this._customerVatCode;
            }
            set {
                this._customerVatCode = value;
            }
        }

        /// <remarks/>
        public string CustomerReference {
            get {
                return this._customerReference;
            }
            set {
                this._customerReference = value;
            }
        }
        
        /// <remarks/>
        public string CustomerTel {
            get {
                return this._customerTel;
            }
            set {
                this._customerTel = value;
            }
        }
        
        /// <remarks/>
        public string CustomerCellPhone {
            get {
                return this._customerCellPhone;
            }
            set {
                this._customerCellPhone = value;
            }
        }
        
        /// <remarks/>
        public string CustomerFax {
            get {
                return this._customerFax;
            }
            set {
                this._customerFax = value;
            }
        }
        
        /// <remarks/>
        public string CustomerEmail {
            get {
                return this._customerEmail;
            }
            set {
                this._customerEmail = value;
            }
        }
        
        /// <remarks/>
        public string CustomerPec {
            get {
                return this._customerPec;
            }
            set {
                this._customerPec = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryName {
            get {
                return this._deliveryName;
            }
            set {
                this._deliveryName = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryAddress {
            get {
                return this._deliveryAddress;
            }
            set {
                this._deliveryAddress = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryPostcode {
            get {
                return this._deliveryPostcode;
            }
            set {
                this._deliveryPostcode = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryCity {
            get {
                return this._deliveryCity;
            }
            set {
                this._deliveryCity = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryProvince {
            get {
                return this._deliveryProvince;
            }
            set {
                this._deliveryProvince = value;
            }
        }
        
        /// <remarks/>
        public string DeliveryCountry {
            get {
                return this._deliveryCountry;
            }
            set {
                this._deliveryCountry = value;
            }
        }
        
        /// <remarks/>
        public string Warehouse {
            get {
                return this._warehouse;
            }
            set {
                this._warehouse = value;
            }
        }
        
        /// <remarks/>
        public string CostDescription {
            get {
                return this._costDescription;
            }
            set {
                this._costDescription = value;
            }
        }
        
        /// <remarks/>
        public DocumentTypeCostVatCode CostVatCode {
            get {
                return this._costVatCode;
            }
            set {
                this._costVatCode = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal CostAmount {
            get {
                return this._costAmount;
            }
            set {
                this._costAmount = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal TotalWithoutTax {
            get {
                return this._totalWithoutTax;
            }
            set {
                this._totalWithoutTax = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal VatAmount {
            get {
                return this._vatAmount;
            }
            set {
                this._vatAmount = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal WithholdingTaxAmount {
            get {
                return this._withholdingTaxAmount;
            }
            set {
                this._withholdingTaxAmount = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal WithholdingTaxAmountB {
            get {
                return this._withholdingTaxAmountB;
            }
            set {
                this._withholdingTaxAmountB = value;
            }
        }
        
        /// <remarks/>
        public decimal Total {
            get {
                return this._total;
            }
            set {
                this._total = value;
            }
        }
        
        /// <remarks/>
        public string PriceList {
            get {
                return this._priceList;
            }
            set {
                this._priceList = value;
            }
        }
        
        /// <remarks/>
        public bool PricesIncludeVat {
            get {
                return (_pricesIncludeVat == true);
            }
            set {
                _pricesIncludeVat = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PricesIncludeVatSpecified {
            get {
                return _pricesIncludeVat != null;
            }
            set {
                if (value == false)
                    _pricesIncludeVat = null;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal WithholdingTaxPerc {
            get {
                return this._withholdingTaxPerc;
            }
            set {
                this._withholdingTaxPerc = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal WithholdingTaxPerc2 {
            get {
                return this._withholdingTaxPerc2;
            }
            set {
                this._withholdingTaxPerc2 = value;
            }
        }
        
        /// <remarks/>
        public string WithholdingTaxNameB {
            get {
                return this._withholdingTaxNameB;
            }
            set {
                this._withholdingTaxNameB = value;
            }
        }
        
        /// <remarks/>
        public string ContribDescription {
            get {
                return this._contribDescription;
            }
            set {
                this._contribDescription = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal ContribPerc {
            get {
                return this._contribPerc;
            }
            set {
                this._contribPerc = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public System.Nullable<bool> ContribSubjectToWithholdingTax {
            get {
                return this._contribSubjectToWithholdingTax;
            }
            set {
                this._contribSubjectToWithholdingTax = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal ContribAmount {
            get {
                return this._contribAmount;
            }
            set {
                this._contribAmount = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal ContribVatCode {
            get {
                return this._contribVatCode;
            }
            set {
                this._contribVatCode = value;
            }
        }
        
        /// <remarks/>
        public string PaymentName {
            get {
                return this._paymentName;
            }
            set {
                this._paymentName = value;
            }
        }
        
        /// <remarks/>
        public string PaymentBank {
            get {
                return this._paymentBank;
            }
            set {
                this._paymentBank = value;
            }
        }
        
        /// <remarks/>
        public string CustomField1 {
            get {
                return this._customField1;
            }
            set {
                this._customField1 = value;
            }
        }
        
        /// <remarks/>
        public string CustomField2 {
            get {
                return this._customField2;
            }
            set {
                this._customField2 = value;
            }
        }
        
        /// <remarks/>
        public string CustomField3 {
            get {
                return this._customField3;
            }
            set {
                this._customField3 = value;
            }
        }
        
        /// <remarks/>
        public string CustomField4 {
            get {
                return this._customField4;
            }
            set {
                this._customField4 = value;
            }
        }
        
        /// <remarks/>
        public string FootNotes {
            get {
                return this._footNotes;
            }
            set {
                this._footNotes = value;
            }
        }
        
        /// <remarks/>
        public string SalesAgent {
            get {
                return this._salesAgent;
            }
            set {
                this._salesAgent = value;
            }
        }
        
        /// <remarks/>
        public bool DelayedVat {
            get {
                return (_delayedVat == true);
            }
            set {
                _delayedVat = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DelayedVatSpecified {
            get {
                return _delayedVat != null;
            }
            set {
                if (value == false)
                    _delayedVat = null;
            }
        }
        
        /// <remarks/>
        public string DelayedVatDesc {
            get {
                return this._delayedVatDesc;
            }
            set {
                this._delayedVatDesc = value;
            }
        }
        
        /// <remarks/>
        public bool DelayedVatDueWithinOneYear {
            get {
                return (_delayedVatDueWithinOneYear == true);
            }
            set {
                _delayedVatDueWithinOneYear = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DelayedVatDueWithinOneYearSpecified {
            get {
                return _delayedVatDueWithinOneYear != null;
            }
            set {
                if (value == false)
                    _delayedVatDueWithinOneYear = null;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal PaymentAdvanceAmount {
            get {
                return this._paymentAdvanceAmount;
            }
            set {
                this._paymentAdvanceAmount = value;
            }
        }
        
        /// <remarks/>
        public string Carrier {
            get {
                return this._carrier;
            }
            set {
                this._carrier = value;
            }
        }
        
        /// <remarks/>
        public string TransportReason {
            get {
                return this._transportReason;
            }
            set {
                this._transportReason = value;
            }
        }
        
        /// <remarks/>
        public string GoodsAppearance {
            get {
                return this._goodsAppearance;
            }
            set {
                this._goodsAppearance = value;
            }
        }
        
        /// <remarks/>
        public string TransportDateTime {
            get {
                return this._transportDateTime;
            }
            set {
                this._transportDateTime = value;
            }
        }
        
        /// <remarks/>
        public string ShipmentTerms {
            get {
                return this._shipmentTerms;
            }
            set {
                this._shipmentTerms = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double TransportedWeight {
            get {
                return this._transportedWeight;
            }
            set {
                this._transportedWeight = value;
            }
        }
        
        /// <remarks/>
        public string TrackingNumber {
            get {
                return this._trackingNumber;
            }
            set {
                this._trackingNumber = value;
            }
        }
        
        /// <remarks/>
        public string InternalComment {
            get {
                return this._internalComment;
            }
            set {
                this._internalComment = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public System.Nullable<int> NumOfPieces {
            get {
                return this._numOfPieces;
            }
            set {
                this._numOfPieces = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "2999-12-31")]
        public System.DateTime ExpectedConclusionDate {
            get {
                return this._expectedConclusionDate;
            }
            set {
                this._expectedConclusionDate = value;
            }
        }
        
        /// <remarks/>
        public string DocReference {
            get {
                return this._docReference;
            }
            set {
                this._docReference = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Row", IsNullable=false)]
        public System.Collections.Generic.List<RowType> Rows {
            get {
                return this._rows;
            }
            set {
                this._rows = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Payment", IsNullable=false)]
        public System.Collections.Generic.List<PaymentType> Payments {
            get {
                return this._payments;
            }
            set {
                this._payments = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DocumentTypeCostVatCode {
        
        private System.Nullable<decimal> _perc;
        
        private string _class;
        
        private string _description;
        
        private string _value;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Perc {
            get {
                if ((this._perc != null)) {
                    return this._perc.Value;
                }
                else {
                    return decimal.Zero;
                }
            }
            set {
                this._perc = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PercSpecified {
            get {
                return _perc != null;
            }
            set {
                if (value == false)
                    _perc = null;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Class {
            get {
                return this._class;
            }
            set {
                this._class = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class EasyfattDocuments {
        
        private CompanyType _company;
        
        private System.Collections.Generic.List<DocumentType> _documents;
        
        private System.Nullable<int> _appVersion;
        
        private string _creator;
        
        private string _creatorUrl;

        public EasyfattDocuments() {
            this._documents = new System.Collections.Generic.List<DocumentType>();
            this._company = new CompanyType();
        }
        
        /// <remarks/>
        public CompanyType Company {
            get {
                return this._company;
            }
            set {
                this._company = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Document", IsNullable=false)]
        public System.Collections.Generic.List<DocumentType> Documents {
            get {
                return this._documents;
            }
            set {
                this._documents = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AppVersion {
            get {
                if ((this._appVersion != null)) {
                    return this._appVersion.Value;
                }
                else {
                    return default(int);
                }
            }
            set {
                this._appVersion = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AppVersionSpecified {
            get {
                return _appVersion != null;
            }
            set {
                if (value == false)
                    _appVersion = null;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Creator {
            get {
                return this._creator;
            }
            set {
                this._creator = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CreatorUrl {
            get {
                return this._creatorUrl;
            }
            set {
                this._creatorUrl = value;
            }
        }
    }

    public class EasyFattUtils {
        public static DecodificaFatture ReadXml(string fileName) {
            var doc = new DecodificaFatture();

            System.Xml.Linq.XDocument xDoc;
            using (var input = new System.IO.FileStream(fileName, System.IO.FileMode.Open)) {
                xDoc = System.Xml.Linq.XDocument.Load(input);
            }
            xDoc.Descendants().Where(e => !e.HasAttributes && string.IsNullOrEmpty(e.Value)).Remove();
            xDoc.Save(fileName + ".fixed");

            var xmlSerializer = new XmlSerializer(typeof(EasyfattDocuments));
            EasyfattDocuments fatt;
            using (var fixedInput = new System.IO.FileStream(fileName + ".fixed", System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                fatt = (EasyfattDocuments)xmlSerializer.Deserialize(fixedInput);
            }

            doc.Fornitore.Denominazione = fatt.Company.Name;
            doc.Fornitore.Indirizzo = fatt.Company.Address;
            doc.Fornitore.Cap = fatt.Company.Postcode;
            doc.Fornitore.Comune = fatt.Company.City;
            doc.Fornitore.Provincia = fatt.Company.Province;
            doc.Fornitore.Nazione = fatt.Company.Country;
            doc.Fornitore.CodiceFiscale = fatt.Company.FiscalCode;
            doc.Fornitore.PartitaIva = fatt.Company.VatCode;

            foreach (var d in fatt.Documents) {
                var fattura = new Fattura();
                fattura.Denominazione = d.CustomerName;
                fattura.CodiceFiscale = Common.Utils.StringUtils.FirstNotNullNotEmpty(d.CustomerFiscalCode, d.CustomerVatCode);
                fattura.Data = d.Date;
                fattura.Numero = string.Format("{0}", d.Number);
                fattura.Serie = d.Numbering;

                foreach (var r in d.Rows) {
                    if (r.WithholdingTax) {
                        if (d.PricesIncludeVat && r.VatCode.Perc != 0) {
                            fattura.Imponibile += Math.Round(r.Total / (100 + r.VatCode.Perc) * 100, 2);
                        } else {
                            fattura.Imponibile += r.Total;
                        }
                    } else {
                        if (r.VatCode.Perc == 0) {
                            fattura.SpeseSenzaIva += r.Total;
                        } else {
                            if (d.PricesIncludeVat) {
                                var imponibile = Math.Round(r.Total / (100 + r.VatCode.Perc) * 100, 2);
                                fattura.Imponibile += imponibile;
                            } else {
                                fattura.Imponibile += r.Total;
                            }
                        }
                    }
                    fattura.AccodaDescrizione(r.Description);
                }

                if (d.CostVatCode.PercSpecified && d.CostVatCode.Perc == 0) {
                    fattura.SpeseSenzaIva += d.CostAmount;
                } else {
                    if (d.PricesIncludeVat) {
                        fattura.SpeseConIva += Math.Round(d.CostAmount / (100 + d.CostVatCode.Perc) * 100, 2);
                    } else {
                        fattura.SpeseConIva += d.CostAmount;
                    }
                }

                if (d.ContribAmount != 0) {
                    if (d.ContribSubjectToWithholdingTax ?? false) {
                        fattura.Imponibile += d.ContribAmount;
                    } else {
                        fattura.CassaPrevidenziale += d.ContribAmount;
                    }
                }

                fattura.TotaleIva = d.VatAmount;
                fattura.Ritenute = d.WithholdingTaxAmount;
                fattura.TotaleImportoLordo = d.TotalWithoutTax + d.VatAmount;
                fattura.NettoAPagare = d.TotalWithoutTax + d.VatAmount - d.WithholdingTaxAmount;

                doc.Fatture.Add(fattura);
            }
            return doc;
        }
    }
}
