using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Fatture.DocumentiPostali
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    public class EasyfattDocuments {

        private EasyfattDocumentsCompany companyField;

        private List<EasyfattDocumentsDocument> documentsField;

        private string creatorField;

        public EasyfattDocuments() {
            this.documentsField = new List<EasyfattDocumentsDocument>();
            this.companyField = new EasyfattDocumentsCompany();
        }

        public EasyfattDocumentsCompany Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Document", IsNullable=false)]
        public List<EasyfattDocumentsDocument> Documents {
            get {
                return this.documentsField;
            }
            set {
                this.documentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Creator {
            get {
                return this.creatorField;
            }
            set {
                this.creatorField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsCompany {
        
        private string nameField;
        
        private string addressField;
        
        private string postcodeField;
        
        private string cityField;
        
        private string provinceField;
        
        private string countryField;
        
        private string fiscalCodeField;
        
        private string vatCodeField;
        
        private string telField;
        
        private string faxField;
        
        private string emailField;
        
        private string homePageField;
        
        private string paymentNameField;
        
        private string paymentBankField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public string Postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
            }
        }
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string Province {
            get {
                return this.provinceField;
            }
            set {
                this.provinceField = value;
            }
        }
        
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public string FiscalCode {
            get {
                return this.fiscalCodeField;
            }
            set {
                this.fiscalCodeField = value;
            }
        }
        
        public string VatCode {
            get {
                return this.vatCodeField;
            }
            set {
                this.vatCodeField = value;
            }
        }
        
        public string Tel {
            get {
                return this.telField;
            }
            set {
                this.telField = value;
            }
        }
        
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string HomePage {
            get {
                return this.homePageField;
            }
            set {
                this.homePageField = value;
            }
        }
        
        public string PaymentName {
            get {
                return this.paymentNameField;
            }
            set {
                this.paymentNameField = value;
            }
        }
        
        public string PaymentBank {
            get {
                return this.paymentBankField;
            }
            set {
                this.paymentBankField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsDocument {
        private bool addebitoAmministratoreField;

        private string customerCodeField;

        private int customerExerciseIDField;

        private string customerDepartmentField;

        private string customerNameField;

        private string customerAddressField;

        private string customerPostCodeField;

        private string customerCityField;

        private string customerProvinceField;

        private object customerCountryField;

        private string customerFiscalCodeField;

        private string customerVatCodeField;

        private string softwareField;

        private string areaManagerField;

        private string agentField;

        private string documentTypeField;

        private System.DateTime dateField;

        private string numberField;

        private string numberingField;

        private string nomeFileEleField;

        private string documentPaymentNameField;

        private string documentPaymenttypeField;

        private System.DateTime documentPaymentDateField;

        private decimal totalPrintField;

        private decimal totalNotificationsField;

        private decimal totalServicesField;

        private decimal stampsVatfreeField;

        private decimal stampsVatsubjectField;

        private decimal totalStampsField;

        private decimal collectionField;

        private decimal discountField;

        private decimal totalWithoutTaxField;

        private decimal totalTaxSubjectField;

        private decimal totalTaxFreeField;

        private decimal vatAmountField;

        private decimal withholdingTaxAmountField;

        private decimal totalField;

        private decimal freeofChargeField;

        private decimal netTotalField;

        private decimal netTotalPaymentField;

        private bool pricesIncludeVatField;

        private decimal withholdingTaxPercField;

        private decimal vatPercField;

        private List<EasyfattDocumentsDocumentRow> rowsField;

        private List<EasyfattDocumentsDocumentShipmentList> shipmentListsField;

        public EasyfattDocumentsDocument()
        {
            this.shipmentListsField = new List<EasyfattDocumentsDocumentShipmentList>();
            this.rowsField = new List<EasyfattDocumentsDocumentRow>();
        }

        public bool AddebitoAmministratore
        {
            get
            {
                return this.addebitoAmministratoreField;
            }
            set
            {
                this.addebitoAmministratoreField = value;
            }
        }

        public string CustomerCode
        {
            get
            {
                return this.customerCodeField;
            }
            set
            {
                this.customerCodeField = value;
            }
        }

        public int CustomerExerciseID
        {
            get
            {
                return this.customerExerciseIDField;
            }
            set
            {
                this.customerExerciseIDField = value;
            }
        }

        public string CustomerDepartment
        {
            get
            {
                return this.customerDepartmentField;
            }
            set
            {
                this.customerDepartmentField = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return this.customerNameField;
            }
            set
            {
                this.customerNameField = value;
            }
        }

        public string CustomerAddress
        {
            get
            {
                return this.customerAddressField;
            }
            set
            {
                this.customerAddressField = value;
            }
        }

        public string CustomerPostCode
        {
            get
            {
                return this.customerPostCodeField;
            }
            set
            {
                this.customerPostCodeField = value;
            }
        }

        public string CustomerCity
        {
            get
            {
                return this.customerCityField;
            }
            set
            {
                this.customerCityField = value;
            }
        }

        public string CustomerProvince
        {
            get
            {
                return this.customerProvinceField;
            }
            set
            {
                this.customerProvinceField = value;
            }
        }

        public object CustomerCountry
        {
            get
            {
                return this.customerCountryField;
            }
            set
            {
                this.customerCountryField = value;
            }
        }

        public string CustomerFiscalCode
        {
            get
            {
                return this.customerFiscalCodeField;
            }
            set
            {
                this.customerFiscalCodeField = value;
            }
        }

        public string CustomerVatCode
        {
            get
            {
                return this.customerVatCodeField;
            }
            set
            {
                this.customerVatCodeField = value;
            }
        }

        public string Software
        {
            get
            {
                return this.softwareField;
            }
            set
            {
                this.softwareField = value;
            }
        }

        public string AreaManager
        {
            get
            {
                return this.areaManagerField;
            }
            set
            {
                this.areaManagerField = value;
            }
        }

        public string Agent
        {
            get
            {
                return this.agentField;
            }
            set
            {
                this.agentField = value;
            }
        }

        public string DocumentType
        {
            get
            {
                return this.documentTypeField;
            }
            set
            {
                this.documentTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        public string Numbering
        {
            get
            {
                return this.numberingField;
            }
            set
            {
                this.numberingField = value;
            }
        }

        public string NomeFileEle
        {
            get
            {
                return this.nomeFileEleField;
            }
            set
            {
                this.nomeFileEleField = value;
            }
        }

        public string DocumentPaymentName
        {
            get
            {
                return this.documentPaymentNameField;
            }
            set
            {
                this.documentPaymentNameField = value;
            }
        }

        public string DocumentPaymenttype
        {
            get
            {
                return this.documentPaymenttypeField;
            }
            set
            {
                this.documentPaymenttypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DocumentPaymentDate
        {
            get
            {
                return this.documentPaymentDateField;
            }
            set
            {
                this.documentPaymentDateField = value;
            }
        }
        
        public decimal TotalPrint {
            get {
                return this.totalPrintField;
            }
            set {
                this.totalPrintField = value;
            }
        }
        
        public decimal TotalNotifications {
            get {
                return this.totalNotificationsField;
            }
            set {
                this.totalNotificationsField = value;
            }
        }
        
        public decimal TotalServices {
            get {
                return this.totalServicesField;
            }
            set {
                this.totalServicesField = value;
            }
        }
        
        public decimal StampsVatfree {
            get {
                return this.stampsVatfreeField;
            }
            set {
                this.stampsVatfreeField = value;
            }
        }
        
        public decimal StampsVatsubject {
            get {
                return this.stampsVatsubjectField;
            }
            set {
                this.stampsVatsubjectField = value;
            }
        }
        
        public decimal TotalStamps {
            get {
                return this.totalStampsField;
            }
            set {
                this.totalStampsField = value;
            }
        }
        
        public decimal collection {
            get {
                return this.collectionField;
            }
            set {
                this.collectionField = value;
            }
        }
        
        public decimal Discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
            }
        }
        
        public decimal TotalWithoutTax {
            get {
                return this.totalWithoutTaxField;
            }
            set {
                this.totalWithoutTaxField = value;
            }
        }
        
        public decimal TotalTaxSubject {
            get {
                return this.totalTaxSubjectField;
            }
            set {
                this.totalTaxSubjectField = value;
            }
        }
        
        public decimal TotalTaxFree {
            get {
                return this.totalTaxFreeField;
            }
            set {
                this.totalTaxFreeField = value;
            }
        }
        
        public decimal VatAmount {
            get {
                return this.vatAmountField;
            }
            set {
                this.vatAmountField = value;
            }
        }
        
        public decimal WithholdingTaxAmount {
            get {
                return this.withholdingTaxAmountField;
            }
            set {
                this.withholdingTaxAmountField = value;
            }
        }
        
        public decimal Total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
            }
        }
        
        public decimal FreeofCharge {
            get {
                return this.freeofChargeField;
            }
            set {
                this.freeofChargeField = value;
            }
        }
        
        public decimal NetTotal {
            get {
                return this.netTotalField;
            }
            set {
                this.netTotalField = value;
            }
        }
        
        public decimal NetTotalPayment {
            get {
                return this.netTotalPaymentField;
            }
            set {
                this.netTotalPaymentField = value;
            }
        }
        
        public bool PricesIncludeVat {
            get {
                return this.pricesIncludeVatField;
            }
            set {
                this.pricesIncludeVatField = value;
            }
        }
        
        public decimal WithholdingTaxPerc {
            get {
                return this.withholdingTaxPercField;
            }
            set {
                this.withholdingTaxPercField = value;
            }
        }
        
        public decimal VatPerc {
            get {
                return this.vatPercField;
            }
            set {
                this.vatPercField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Row", IsNullable=false)]
        public List<EasyfattDocumentsDocumentRow> Rows {
            get {
                return this.rowsField;
            }
            set {
                this.rowsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ShipmentList", IsNullable=false)]
        public List<EasyfattDocumentsDocumentShipmentList> ShipmentLists {
            get {
                return this.shipmentListsField;
            }
            set {
                this.shipmentListsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsDocumentRow {
        
        private string descriptionField;
        
        private int qtyField;
        
        private decimal priceField;
        
        private bool withholdingTaxField;
        
        private EasyfattDocumentsDocumentRowVatCode vatCodeField;
        
        private decimal totalField;
        
        public EasyfattDocumentsDocumentRow() {
            this.vatCodeField = new EasyfattDocumentsDocumentRowVatCode();
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Qty {
            get {
                return this.qtyField;
            }
            set {
                this.qtyField = value;
            }
        }

        public decimal Price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }

        public bool WithholdingTax {
            get {
                return this.withholdingTaxField;
            }
            set {
                this.withholdingTaxField = value;
            }
        }
        
        public EasyfattDocumentsDocumentRowVatCode VatCode {
            get {
                return this.vatCodeField;
            }
            set {
                this.vatCodeField = value;
            }
        }
        
        public decimal Total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsDocumentRowVatCode {
        
        private decimal percField;
        
        private string classField;
        
        private string descriptionField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Perc {
            get {
                return this.percField;
            }
            set {
                this.percField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsDocumentShipmentList {
        private string numberField;

        private System.DateTime dateField;

        private string customerNameField;

        private string customerAddressField;

        private string customerPostCodeField;

        private string customerCityField;

        private string customerProvinceField;

        private string customerCountryField;

        private string customerFiscalCodeField;

        private string customerVatCodeField;

        private string commentField;

        private List<EasyfattDocumentsDocumentShipmentListSubject> subjectsField;

        public EasyfattDocumentsDocumentShipmentList()
        {
            this.subjectsField = new List<EasyfattDocumentsDocumentShipmentListSubject>();
        }

        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return this.customerNameField;
            }
            set
            {
                this.customerNameField = value;
            }
        }

        public string CustomerAddress
        {
            get
            {
                return this.customerAddressField;
            }
            set
            {
                this.customerAddressField = value;
            }
        }

        public string CustomerPostCode
        {
            get
            {
                return this.customerPostCodeField;
            }
            set
            {
                this.customerPostCodeField = value;
            }
        }

        public string CustomerCity
        {
            get
            {
                return this.customerCityField;
            }
            set
            {
                this.customerCityField = value;
            }
        }

        public string CustomerProvince
        {
            get
            {
                return this.customerProvinceField;
            }
            set
            {
                this.customerProvinceField = value;
            }
        }

        public string CustomerCountry
        {
            get
            {
                return this.customerCountryField;
            }
            set
            {
                this.customerCountryField = value;
            }
        }

        public string CustomerFiscalCode
        {
            get
            {
                return this.customerFiscalCodeField;
            }
            set
            {
                this.customerFiscalCodeField = value;
            }
        }

        public string CustomerVatCode
        {
            get
            {
                return this.customerVatCodeField;
            }
            set
            {
                this.customerVatCodeField = value;
            }
        }

        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Subject", IsNullable=false)]
        public List<EasyfattDocumentsDocumentShipmentListSubject> Subjects
        {
            get
            {
                return this.subjectsField;
            }
            set
            {
                this.subjectsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class EasyfattDocumentsDocumentShipmentListSubject {
        
        private string internalReferenceField;
        
        private string occupantNameField;
        
        private string occupantAddressField;
        
        private string occupantPostcodeField;
        
        private string occupantCityField;
        
        private string occupantProvinceField;
        
        private string occupantCountryField;
        
        private string subjectIDField;
        
        private string subjectIDOrigField;
        
        private string unitIDField;
        
        private string referenceField;
        
        private string libero1Field;
        
        private string libero2Field;
        
        private string libero3Field;
        
        private string lineCommentField;
        
        private int pagesField;
        
        private string sendmodeField;
        
        private decimal printField;
        
        private decimal notificationsField;
        
        private decimal stampsvatfreeField;
        
        private decimal stampsVatsubjectField;
        
        private decimal amountField;
        
        private string trackNumberField;
        
        public string InternalReference {
            get {
                return this.internalReferenceField;
            }
            set {
                this.internalReferenceField = value;
            }
        }
        
        public string OccupantName {
            get {
                return this.occupantNameField;
            }
            set {
                this.occupantNameField = value;
            }
        }
        
        public string OccupantAddress {
            get {
                return this.occupantAddressField;
            }
            set {
                this.occupantAddressField = value;
            }
        }
        
        public string OccupantPostcode {
            get {
                return this.occupantPostcodeField;
            }
            set {
                this.occupantPostcodeField = value;
            }
        }
        
        public string OccupantCity {
            get {
                return this.occupantCityField;
            }
            set {
                this.occupantCityField = value;
            }
        }
        
        public string OccupantProvince {
            get {
                return this.occupantProvinceField;
            }
            set {
                this.occupantProvinceField = value;
            }
        }
        
        public string OccupantCountry {
            get {
                return this.occupantCountryField;
            }
            set {
                this.occupantCountryField = value;
            }
        }
        
        public string SubjectID {
            get {
                return this.subjectIDField;
            }
            set {
                this.subjectIDField = value;
            }
        }
        
        public string SubjectIDOrig {
            get {
                return this.subjectIDOrigField;
            }
            set {
                this.subjectIDOrigField = value;
            }
        }
        
        public string UnitID {
            get {
                return this.unitIDField;
            }
            set {
                this.unitIDField = value;
            }
        }
        
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        public string libero1 {
            get {
                return this.libero1Field;
            }
            set {
                this.libero1Field = value;
            }
        }
        
        public string libero2 {
            get {
                return this.libero2Field;
            }
            set {
                this.libero2Field = value;
            }
        }
        
        public string libero3 {
            get {
                return this.libero3Field;
            }
            set {
                this.libero3Field = value;
            }
        }
        
        public string LineComment {
            get {
                return this.lineCommentField;
            }
            set {
                this.lineCommentField = value;
            }
        }
        
        public int Pages {
            get {
                return this.pagesField;
            }
            set {
                this.pagesField = value;
            }
        }
        
        public string Sendmode {
            get {
                return this.sendmodeField;
            }
            set {
                this.sendmodeField = value;
            }
        }
        
        public decimal Print {
            get {
                return this.printField;
            }
            set {
                this.printField = value;
            }
        }
        
        public decimal Notifications {
            get {
                return this.notificationsField;
            }
            set {
                this.notificationsField = value;
            }
        }
        
        public decimal stampsvatfree {
            get {
                return this.stampsvatfreeField;
            }
            set {
                this.stampsvatfreeField = value;
            }
        }
        
        public decimal StampsVatsubject {
            get {
                return this.stampsVatsubjectField;
            }
            set {
                this.stampsVatsubjectField = value;
            }
        }
        
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        public string TrackNumber {
            get {
                return this.trackNumberField;
            }
            set {
                this.trackNumberField = value;
            }
        }
    }
}
