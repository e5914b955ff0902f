/*
 * Defines the XML shape of a list of scale send records for XmlSerializer. The root is an
 * ArrayOfSendScaleEntity element holding repeated SendScaleEntity elements, and each of those is a
 * flat record of item, price, date and packing fields. Every property maps to a child element
 * named in its XmlElement attribute. Renaming a property therefore leaves the XML unchanged, while
 * changing an attribute name changes which element is read or written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

namespace veltaren
{
    /// <summary>
    /// XmlRoot fixes the document element name, so the serializer expects and writes
    /// ArrayOfSendScaleEntity whatever the class is called.
    /// </summary>
    [Serializable]
    [XmlRoot("ArrayOfSendScaleEntity")]
    public class ArrayOfSendScaleEntity
    {
        /// <summary>
        /// XmlElement on a list makes each entry a direct SendScaleEntity child of the root, with
        /// no wrapping element around the list.
        /// </summary>
        [XmlElement("SendScaleEntity")]
        public List<SendScaleEntity> Itemlist { get; set; }
    }

    /// <summary>
    /// Public settable properties and the implicit parameterless constructor are what XmlSerializer
    /// needs to create and fill this type.
    /// </summary>
    public class SendScaleEntity{

        
        /// <summary>
        /// Value-type members such as int, decimal and DateTime keep 0 or DateTime.MinValue when
        /// their element is absent, but an element that is present with empty text cannot be parsed
        /// into them.
        /// </summary>
        [XmlElement("print_num")]
        public int print_num{get;set;}
        [XmlElement("id")]
        public string id{get;set;}
        [XmlElement("packerror")]
        public Decimal packerror{get;set;}
        [XmlElement("packweight")]
        public Decimal packweight{get;set;}
        /// <summary>
        /// tare, like the other string members, is read as raw text, so any content is accepted
        /// without a numeric check.
        /// </summary>
        [XmlElement("tare")]
        public string tare{get;set;}
        [XmlElement("packtype")]
        public string packtype{get;set;}
        [XmlElement("bartype")]
        public string bartype{get;set;}
        [XmlElement("item_no")]
        public string item_no{get;set;}
        [XmlElement("item_subno")]
        public string item_subno{get;set;}
        [XmlElement("item_name")]
        public string item_name{get;set;}
        [XmlElement("unit_no")]
        public string unit_no{get;set;}
        [XmlElement("unit")]
        public string unit{get;set;}
        [XmlElement("spec_price")]
        public Decimal spec_price{get;set;}
        [XmlElement("sale_price")]
        public Decimal sale_price{get;set;}
        [XmlElement("item_clsno")]
        public string item_clsno{get;set;}
        [XmlElement("item_clsname")]
        public string item_clsname{get;set;}
        [XmlElement("item_size")]
        public string item_size{get;set;}
        [XmlElement("sup_no")]
        public string sup_no{get;set;}
        [XmlElement("sup_name")]
        public string sup_name{get;set;}
        [XmlElement("product_area")]
        public string product_area{get;set;}
        [XmlElement("item_subname")]
        public string item_subname{get;set;}
        /// <summary>
        /// DateTime elements must use the XML Schema date-time format, not a locale-formatted
        /// string.
        /// </summary>
        [XmlElement("start_date")]
        public DateTime start_date{get;set;}
        [XmlElement("end_date")]
        public DateTime end_date{get;set;}
        [XmlElement("base_price")]
        public Decimal base_price{get;set;}
        [XmlElement("vipspec_price")]
        public Decimal vipspec_price{get;set;}
        [XmlElement("vip_price")]
        public Decimal vip_price{get;set;}
        [XmlElement("vip_price1")]
        public Decimal vip_price1{get;set;}
        [XmlElement("vip_price2")]
        public Decimal vip_price2{get;set;}
        [XmlElement("vipstart_date")]
        public DateTime vipstart_date{get;set;}
        [XmlElement("vipend_date")]
        public DateTime vipend_date{get;set;}
        [XmlElement("item_brand")]
        public string item_brand{get;set;}
        [XmlElement("item_brname")]
        public string item_brname{get;set;}
        [XmlElement("valid_days")]
        public int valid_days{get;set;}
        [XmlElement("base_qty")]
        public int base_qty{get;set;}
        [XmlElement("start_time")]
        public DateTime start_time{get;set;}
        [XmlElement("end_time")]
        public DateTime end_time{get;set;}
        [XmlElement("other1")]
        public string other1{get;set;}
        [XmlElement("other2")]
        public string other2{get;set;}
        [XmlElement("other3")]
        public string other3{get;set;}
        [XmlElement("other4")]
        public string other4{get;set;}
        [XmlElement("item_component")]
        public string item_component{get;set;}
        [XmlElement("print_date")]
        public DateTime print_date{get;set;}
        [XmlElement("weighing")]
        public string weighing{get;set;}
        [XmlElement("partno")]
        public string partno{get;set;}
        [XmlElement("flag2")]
        public string flag2{get;set;}
        [XmlElement("auto_flag")]
        public string auto_flag{get;set;}
        /// <summary>
        /// flow_id is a long, so its element must hold a whole number within Int64 range.
        /// </summary>
        [XmlElement("flow_id")]
        public long flow_id{get;set;}
    }

}
