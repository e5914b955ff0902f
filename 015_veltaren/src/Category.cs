/*
 * Holds XmlSerializer mappings for two record lists that share one XML shape: a root ItemData
 * element holding repeated Item elements. ItemData reads each Item as a category entry with
 * item_clsno, item_clsname and ParentId. SupData reads the same layout as supplier entries with
 * supcust_no and sup_* fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace veltaren
{
    [Serializable]
    [XmlRoot(ElementName = "ItemData")]
    public class ItemData
    {
        [XmlElement("Item")]
        public List<Item> Item { get; set; }
    }
    public class Item
    {
        [XmlElement("item_clsno")]
        public string item_clsno { get; set; }
        [XmlElement("item_clsname")]
        public string item_clsname { get; set; }
        [XmlElement("ParentId")]
        public string ParentId { get; set; }
    }


    [Serializable]
    [XmlRoot(ElementName = "ItemData")]
    public class SupData
    {
        [XmlElement("Item")]
        public List<Supno> Item { get; set; }
    }
    public class Supno
    {
        [XmlElement("supcust_no")]
        public string supcust_no { get; set; }
        [XmlElement("sup_name")]
        public string sup_name { get; set; }
        [XmlElement("sup_addr")]
        public string sup_addr { get; set; }
        [XmlElement("sup_tel")]
        public string sup_tel { get; set; }
        [XmlElement("sup_fax")]
        public string sup_fax { get; set; }
    }

}
