namespace TormeRa.ImportExport.Import.Fatture.EasyFatt {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PaymentType {
        
        private System.Nullable<bool> _advance;
        
        private System.DateTime _date;
        
        private decimal _amount;
        
        private System.Nullable<bool> _paid;
        
        /// <remarks/>
        public bool Advance {
            get {
                return (_advance == true);
            }
            set {
                _advance = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdvanceSpecified {
            get {
                return _advance != null;
            }
            set {
                if (value == false)
                    _advance = null;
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
        public decimal Amount {
            get {
                return this._amount;
            }
            set {
                this._amount = value;
            }
        }
        
        /// <remarks/>
        public bool Paid {
            get {
                return (_paid == true);
            }
            set {
                _paid = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaidSpecified {
            get {
                return _paid != null;
            }
            set {
                if (value == false)
                    _paid = null;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RowType {
        
        private string _code;
        
        private string _supplierCode;
        
        private string _description;
        
        private decimal _qty;
        
        private string _um;
        
        private string _size;
        
        private string _color;
        
        private string _lot;
        
        private System.DateTime _expiryDate;
        
        private string _serial;
        
        private decimal _price;
        
        private string _discounts;
        
        private decimal _ecoFee;
        
        private RowTypeVatCode _vatCode;
        
        private decimal _total;
        
        private System.Nullable<bool> _withholdingTax;
        
        private System.Nullable<bool> _stock;

        private decimal _commissionPerc;

        private string _notes;

        public RowType() {
            this._vatCode = new RowTypeVatCode();
            this._qty = ((decimal)(0));
            this._expiryDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
            this._price = ((decimal)(0));
            this._ecoFee = ((decimal)(0));
            this._total = ((decimal)(0));
            this._commissionPerc = ((decimal)(0));
        }
        
        /// <remarks/>
        public string Code {
            get {
                return this._code;
            }
            set {
                this._code = value;
            }
        }
        
        /// <remarks/>
        public string SupplierCode {
            get {
                return this._supplierCode;
            }
            set {
                this._supplierCode = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal Qty {
            get {
                return this._qty;
            }
            set {
                this._qty = value;
            }
        }
        
        /// <remarks/>
        public string Um {
            get {
                return this._um;
            }
            set {
                this._um = value;
            }
        }
        
        /// <remarks/>
        public string Size {
            get {
                return this._size;
            }
            set {
                this._size = value;
            }
        }
        
        /// <remarks/>
        public string Color {
            get {
                return this._color;
            }
            set {
                this._color = value;
            }
        }
        
        /// <remarks/>
        public string Lot {
            get {
                return this._lot;
            }
            set {
                this._lot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "2999-12-31")]
        public System.DateTime ExpiryDate {
            get {
                return this._expiryDate;
            }
            set {
                this._expiryDate = value;
            }
        }
        
        /// <remarks/>
        public string Serial {
            get {
                return this._serial;
            }
            set {
                this._serial = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal Price {
            get {
                return this._price;
            }
            set {
                this._price = value;
            }
        }
        
        /// <remarks/>
        public string Discounts {
            get {
                return this._discounts;
            }
            set {
                this._discounts = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal EcoFee {
            get {
                return this._ecoFee;
            }
            set {
                this._ecoFee = value;
            }
        }
        
        /// <remarks/>
        public RowTypeVatCode VatCode {
            get {
                return this._vatCode;
            }
            set {
                this._vatCode = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal Total {
            get {
                return this._total;
            }
            set {
                this._total = value;
            }
        }
        
        /// <remarks/>
        public bool WithholdingTax {
            get {
                return (_withholdingTax == true);
            }
            set {
                _withholdingTax = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WithholdingTaxSpecified {
            get {
                return _withholdingTax != null;
            }
            set {
                if (value == false)
                    _withholdingTax = null;
            }
        }
        
        /// <remarks/>
        public bool Stock {
            get {
                return (_stock == true);
            }
            set {
                _stock = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StockSpecified {
            get {
                return _stock != null;
            }
            set {
                if (value == false)
                    _stock = null;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal CommissionPerc {
            get {
                return this._commissionPerc;
            }
            set {
                this._commissionPerc = value;
            }
        }
        
        /// <remarks/>
        public string Notes {
            get {
                return this._notes;
            }
            set {
                this._notes = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RowTypeVatCode {
        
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
}

#pragma warning restore 1591
