/*
 * Defines PunchoutBO, a bindable vendor entry, and a tree of classes that mirrors a cXML
 * PunchOutOrderMessage document. The JsonProperty names follow Json.NET's XML-to-JSON conventions:
 * attributes become keys prefixed with @, element text becomes #text, CDATA becomes
 * #cdata-section, and the declaration and doctype become ?xml and !DOCTYPE. Deserializing such
 * JSON into PunchoutXMLBO walks from the root through cXML, Header and Message down to
 * PunchOutOrderMessage and its ItemIn lines, each with an ItemID and an ItemDetail.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    /// <summary>
    /// Each property setter passes its backing field by ref to SetProperty, inherited from
    /// BaseViewModel, instead of assigning it directly.
    /// </summary>
    public class PunchoutBO : BaseViewModel
    {
        string _vendorId;
        /// <summary>
        /// _vendorName, _vendorIconURL and _imageSource are public, so writing to them directly
        /// skips SetProperty; set them through the properties when a change must go through the
        /// base class.
        /// </summary>
        public string _vendorName;
        public string _vendorIconURL;
        public ImageSource _imageSource;
        string _vendororgname;

        public string VendorId { get { return _vendorId; }set { SetProperty(ref _vendorId, value); } }

    
        public string VendorName { get { return _vendorName; } set { SetProperty(ref _vendorName, value); } }
        public string VendorIconURL { get { return _vendorIconURL; } set { SetProperty(ref _vendorIconURL, value); } }

        /// <summary>
        /// Holds a Xamarin.Forms ImageSource beside VendorIconURL, and nothing in this class builds
        /// one from the other, so each must be set on its own.
        /// </summary>
        public ImageSource imageSource { get { return _imageSource; } set { SetProperty(ref _imageSource, value); } }
        public string VendorOrgName { get { return _vendororgname; } set { SetProperty(ref _vendororgname, value); } }

    }

    public class Xml
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@version")]
        public string version { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "@encoding")]
        public string encoding { get; set; }
    }

    public class DOCTYPE
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@name")]
        public string name { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "@system")]
        public string system { get; set; }
    }

    public class Credential
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@domain")]
        public string domain { get; set; }
        /// <summary>
        /// Identity is a child element, not an attribute, so it binds by name with no @ prefix.
        /// </summary>
        public string Identity { get; set; }
    }

    public class From
    {
        public Credential Credential { get; set; }
    }

    public class To
    {
        public Credential Credential { get; set; }
    }

    public class Sender
    {
        public Credential Credentials { get; set; }
        public string UserAgent { get; set; }
    }

    public class Header
    {
        public From From { get; set; }
        public To To { get; set; }
        public Sender Sender { get; set; }
    }

    public class Money
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@currency")]
        public string currency { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "#text")]
        public string text { get; set; }
    }

    public class Total
    {
        public Money Money { get; set; }
    }
    public class PunchOutOrderMessageHeader
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@operationAllowed")]
        public string operationAllowed { get; set; }
        public Total Total { get; set; }
    }

    public class ItemID
    {
        public string SupplierPartID { get; set; }
        public string SupplierPartAuxiliaryID { get; set; }
    }

    public class Cost
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@currency")]
        public string currency { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "#text")]
        public string text { get; set; }
    }

    public class UnitPrice
    {
        public Money money { get; set; }
        public Cost Cost { get; set; }
    }

    public class Description
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@xml:lang")]
        public string lang { get; set; }
        /// <summary>
        /// The description text comes from a CDATA section, so it sits under #cdata-section rather
        /// than #text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "#cdata-section")]
        public string cdata_section { get; set; }
    }

    public class Classification
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@domain")]
        public string domain { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "#text")]
        public string text { get; set; }
    }
    public class ManufacturerPartID
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "#cdata-section")]
        public string cdata_section { get; set; }
    }
    public class ManufacturerName
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "#cdata-section")]

        public string cdata_section { get; set; }
    }

    public class Extrinsic
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@name")]
        public string name { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "#text")]
        public string text { get; set; }
    }

    public class ItemDetail
    {
        public UnitPrice UnitPrice { get; set; }
        public Description Description { get; set; }
        public string UnitOfMeasure { get; set; }
        public Classification Classification { get; set; }
        public ManufacturerPartID ManufacturerPartID { get; set; }
        public ManufacturerName ManufacturerName { get; set; }
        public IList<Extrinsic> Extrinsic { get; set; }
    }

    public class ItemIn
    {
        /// <summary>
        /// Quantity is an attribute of ItemIn and arrives as a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "@quantity")]
        public string quantity { get; set; }
        public ItemID ItemID { get; set; }
        public ItemDetail ItemDetail { get; set; }
    }
    public class PunchOutOrderMessage
    {
        public string BuyerCookie { get; set; }
        public PunchOutOrderMessageHeader PunchOutOrderMessageHeader { get; set; }
        public List<ItemIn> ItemIn { get; set; }
    }
    public class Message
    {
        public PunchOutOrderMessage PunchOutOrderMessage { get; set; }
    }

    public class CXML
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "@payloadID")]
        public string payloadID { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "@xml:lang")]
        public string lang { get; set; }
        /// <summary>
        /// Unlike the other attributes, this one is a DateTime, so Json.NET has to parse the
        /// timestamp text and throws if it can't read it as a date.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "@timestamp")]
        public DateTime timestamp { get; set; }
        public Header Header { get; set; }
        public Message Message { get; set; }
    }


    public class PunchoutXMLBO
    {
        /// <summary>
        /// ?xml and !DOCTYPE are the keys Json.NET gives the XML declaration and the document type,
        /// while cXML is the root element and binds by its own name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "?xml")]
        public Xml xml { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "!DOCTYPE")]
        public DOCTYPE DOCTYPE { get; set; }
        public CXML cXML { get; set; }
    }
}
