/*
 * Declares the data shapes for creating a shipment and reading its results. RequestedShipment is
 * the central shape: it nests a Shipper and Recipients (each a contact plus a Ship_Address),
 * payment, special services, a label specification and per-package weights. CreateShipmentRequest
 * pairs that tree with order, purchase-order and user fields. TrackingDetailsRequest wraps the
 * same tree with label options and an account number. CoreReturnResponse, ShipmentResponse and
 * CoreReturn_EmailBO carry service and package choices, errors, tracking results and notification
 * details, and no class contains logic.
 */
using System.Collections.Generic;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class AccountNumber
    {
        public string value { get; set; }
    }

    /// <summary>
    /// Street lines are a list, so an address can carry more than one line. The list is null until
    /// assigned.
    /// </summary>
    public class Ship_Address
    {
        public List<string> streetLines { get; set; }
        public string city { get; set; }
        public string stateOrProvinceCode { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
    }

    public class Ship_Contact
    {
        public string personName { get; set; }
        public string phoneNumber { get; set; }
    }

    public class LabelSpecification
    {
        public string imageType { get; set; }
        public string labelStockType { get; set; }
    }

    public class Recipient
    {
        /// <summary>
        /// Recipient's contact is typed Contact, a different type from the Ship_Contact that
        /// Shipper uses.
        /// </summary>
        public Contact contact { get; set; }
        public Ship_Address address { get; set; }
    }

    public class RequestedPackageLineItem
    {
        /// <summary>
        /// Each requested package line item carries only a weight.
        /// </summary>
        public ItmWeight weight { get; set; }
    }

    /// <summary>
    /// Lower-case property names, if serialized by name, appear as written. Renaming one changes
    /// the key it is written under.
    /// </summary>
    public class RequestedShipment
    {
        public Shipper shipper { get; set; }
        public List<Recipient> recipients { get; set; }
        public string shipDatestamp { get; set; }
        public string serviceType { get; set; }
        public string packagingType { get; set; }
        public string pickupType { get; set; }
        public bool blockInsightVisibility { get; set; }
        public ShippingChargesPayment shippingChargesPayment { get; set; }
        public ShipmentSpecialServices shipmentSpecialServices { get; set; }
        public LabelSpecification labelSpecification { get; set; }
        public List<RequestedPackageLineItem> requestedPackageLineItems { get; set; }
    }

    public class TrackingDetailsRequest
    {
        public string labelResponseOptions { get; set; }
        public RequestedShipment requestedShipment { get; set; }
        public AccountNumber accountNumber { get; set; }
    }

    /// <summary>
    /// Combines the shipment tree with the order, line, PO and user identifiers. All of those
    /// identifiers, including the quantity, are strings.
    /// </summary>
    public class CreateShipmentRequest
    {
        public RequestedShipment requestedShipment { get; set; }
        public string Order_No { get; set; }
        public string Line_No { get; set; }
        public string Supplier_Id { get; set; }
        public string PO_ID { get; set; }
        public string SCHED_NBR { get; set; }
        public string PO_LINE_NO { get; set; }
        public string QTY_REQ { get; set; }
        public string DESCR254 { get; set; }
        public string User_ID { get; set; }
        public string User_Email { get; set; }
        public string BU { get; set; }
        public string UOM { get; set; }
        public string SRC { get; set; }
    }

    public class Shipper
    {
        public Ship_Contact contact { get; set; }
        public Ship_Address address { get; set; }
    }

    public class ShippingChargesPayment
    {
        public string paymentType { get; set; }
    }

    public class ItmWeight
    {
        /// <summary>
        /// Weight value is decimal here, while PackageTypeBO.Weight is a string and
        /// PackageType.WeightValue is a double, so building a request from either needs a
        /// conversion.
        /// </summary>
        public decimal value { get; set; }
        public string units { get; set; }
    }

    public class ShipmentSpecialServices
    {
        public List<string> specialServiceTypes { get; set; }
        public ReturnShipmentDetail returnShipmentDetail { get; set; }
    }

    public class ReturnShipmentDetail
    {
        public string returnType { get; set; }
    }

    /// <summary>
    /// Derives from BaseViewModel but uses plain auto-properties, so its setters never call
    /// SetProperty.
    /// </summary>
    public class PackageTypeBO : BaseViewModel
    {
        public string PackageType { get; set; }
        public string Weight { get; set; }
        public string Units { get; set; }
    }
    public class ErrorTable
    {
        /// <summary>
        /// The error message is typed object, so readers must check or convert its runtime type
        /// before using it as text.
        /// </summary>
        public object errorMsg { get; set; }
    }

    public class PackageType
    {
        public string SHIP_TYPE_ID { get; set; }
        public string PACKAGEID { get; set; }
        public string DESCR { get; set; }
        public string DESCR1 { get; set; }
        public double WeightValue { get; set; }
    }

    public class ShipmentResponse
    {
        public string trackingNumber { get; set; }
        public string ErrorMsg { get; set; }
        public string trackingURL { get; set; }
        public string ship_Date { get; set; }
    }
    /// <summary>
    /// Response bundle of three lists: available service types, package types and errors.
    /// </summary>
    public class CoreReturnResponse
    {
        public List<ServiceType> ServiceType { get; set; }
        public List<PackageType> PackageType { get; set; }
        public List<ErrorTable> ErrorTable { get; set; }
    }

    public class ServiceType
    {
        public string SHIP_TYPE_ID { get; set; }
        public string ISA_CONTAINER_ID { get; set; }
        public string DESCR { get; set; }
        public double CONTAINER_HEIGHT { get; set; }
        public double CONTAINER_LENGTH { get; set; }
        public double CONTAINER_WIDTH { get; set; }
        public string CONTAINER_TYPE { get; set; }
        public string STATUS { get; set; }
        public string CONTAINER_ID { get; set; }
    }

    public class CoreReturn_EmailBO
    {
        public string ORDER_NO { get; set; }
        public string LINE_NBR { get; set; }
        public string PO_ID { get; set; }
        public string Track_No { get; set; }
        public string TrackingURL { get; set; }

        public string Session_Email { get; set; }
    }
    public class dynamicFormBO
    {
        public string formName { get; set; }
    }
}
