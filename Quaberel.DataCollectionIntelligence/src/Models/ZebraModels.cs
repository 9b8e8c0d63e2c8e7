/*
 * Defines the shape of a Zebra label-printer JSON document for Newtonsoft.Json. ZebraLabelPrinter
 * is the root: it holds the schema type and version, one ZebraData under "data" and a list of
 * ZebraAlert under "technical_alerts". ZebraData carries the device name, firmware, status,
 * odometer counters and head resolution, plus three supply tables of media rolls, ribbon
 * cartridges and media cartridges. Each JsonProperty binds a member to a snake_case key, so a C#
 * member can be renamed freely, but a changed key string leaves that member unset when reading
 * documents that use the old key. Nullable numbers keep a missing key as null rather than zero.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Models
{
	/// <summary>
	/// One entry of ZebraData's media roll table; its loaded state is stored as text rather than as
	/// a boolean.
	/// </summary>
	[Serializable()]
	public class ZebraMediaRoll
	{
		

		[JsonProperty("supplies_media_roll_index")]
		public int? SuppliesMediaRollIndex { get; set; }

		[JsonProperty("supplies_media_roll_loaded")]
		public string? SuppliesMediaRollLoaded { get; set; }

		[JsonProperty("supplies_media_roll_part")]
		public string? SuppliesMediaRollPart { get; set; }

		[JsonProperty("supplies_media_roll_serial")]
		public string? SuppliesMediaRollSerial { get; set; }

		[JsonProperty("supplies_media_roll_length")]
		public int? SuppliesMediaRollLength { get; set; }

		[JsonProperty("supplies_media_roll_width")]
		public int? SuppliesMediaRollWidth { get; set; }

		[JsonProperty("supplies_media_roll_speed")]
		public int? SuppliesMediaRollSpeed { get; set; }

		[JsonProperty("supplies_media_roll_darkness")]
		public int? SuppliesMediaRollDarkness { get; set; }

		[JsonProperty("supplies_media_roll_total_label_count")]
		public int? SuppliesMediaRollTotalLabelCount { get; set; }

		[JsonProperty("supplies_media_roll_labels_remain")]
		public int? SuppliesMediaRollLabelsRemain { get; set; }
	}

	/// <summary>
	/// One entry of ZebraData's ribbon cartridge table; initial and remain are plain integers with
	/// no unit fixed here.
	/// </summary>
	[Serializable()]
	public class ZebraRibbonCart
	{
		[JsonProperty("supplies_ribbon_cart_index")]
		public int? SuppliesRibbonCartIndex { get; set; }

		[JsonProperty("supplies_ribbon_cart_counter")]
		public int? SuppliesRibbonCartCounter { get; set; }

		[JsonProperty("supplies_ribbon_cart_part")]
		public string? SuppliesRibbonCartPart { get; set; }

		[JsonProperty("supplies_ribbon_cart_serial")]
		public string? SuppliesRibbonCartSerial { get; set; }

		[JsonProperty("supplies_ribbon_cart_type")]
		public string? SuppliesRibbonCartType { get; set; }

		[JsonProperty("supplies_ribbon_cart_length")]
		public int? SuppliesRibbonCartLength { get; set; }

		[JsonProperty("supplies_ribbon_cart_width")]
		public int? SuppliesRibbonCartWidth { get; set; }

		[JsonProperty("supplies_ribbon_cart_initial")]
		public int? SuppliesRibbonCartInitial { get; set; }

		[JsonProperty("supplies_ribbon_cart_remain")]
		public int? SuppliesRibbonCartRemain { get; set; }
	}

	/// <summary>
	/// One entry of ZebraData's media cartridge table, with the roll's fields plus counter and
	/// label_initial; SuppliesMediaCartLabelsInitial binds to the singular key
	/// supplies_media_cart_label_initial, since the key, not the member name, decides the match.
	/// </summary>
	[Serializable()]
	public class ZebraMediaCart
	{
		[JsonProperty("supplies_media_cart_index")]
		public int? SuppliesMediaCartIndex { get; set; }

		[JsonProperty("supplies_media_cart_counter")]
		public int? SuppliesMediaCartCounter { get; set; }

		[JsonProperty("supplies_media_cart_part")]
		public string? SuppliesMediaCartPart { get; set; }

		[JsonProperty("supplies_media_cart_serial")]
		public string? SuppliesMediaCartSerial { get; set; }

		[JsonProperty("supplies_media_cart_length")]
		public int? SuppliesMediaCartLength { get; set; }

		[JsonProperty("supplies_media_cart_width")]
		public int? SuppliesMediaCartWidth { get; set; }

		[JsonProperty("supplies_media_cart_speed")]
		public int? SuppliesMediaCartSpeed { get; set; }

		[JsonProperty("supplies_media_cart_darkness")]
		public int? SuppliesMediaCartDarkness { get; set; }

		[JsonProperty("supplies_media_cart_total_label_count")]
		public int? SuppliesMediaCartTotalLabelCount { get; set; }

		[JsonProperty("supplies_media_cart_label_initial")]
		public int? SuppliesMediaCartLabelsInitial { get; set; }

		[JsonProperty("supplies_media_cart_labels_remain")]
		public int? SuppliesMediaCartLabelsRemain { get; set; }
	}

	/// <summary>
	/// Payload found under the root's "data" key; it has no constructor, so every member starts
	/// null.
	/// </summary>
	[Serializable()]
	public class ZebraData
	{
		[JsonProperty("general_name")]
		public string? GeneralName { get; set; }

		/// <summary>
		/// The key linkos_firmware_version binds to GeneralLinkOsVersion despite the differing
		/// names.
		/// </summary>
		[JsonProperty("linkos_firmware_version")]
		public string? GeneralLinkOsVersion { get; set; }

		[JsonProperty("device_configuration_number")]
		public string? DeviceConfigurationNumber { get; set; }

		[JsonProperty("printer_status")]
		public string? PrinterStatus { get; set; }

		[JsonProperty("settings_media_type")]
		public string? SettingsMediaType { get; set; }

		[JsonProperty("settings_print_method")]
		public string? SettingsPrintMethod { get; set; }

		/// <summary>
		/// The keys total_label_count, net_ribbon_use and net_media_use carry no odometer prefix,
		/// though the C# names do.
		/// </summary>
		[JsonProperty("total_label_count")]
		public int? OdometerTotalLabelCount { get; set; }

		[JsonProperty("net_ribbon_use")]
		public int? OdometerNetRibbonUse { get; set; }

		[JsonProperty("net_media_use")]
		public int? OdometerNetMediaUse { get; set; }

		/// <summary>
		/// Resolution comes in per inch and per millimetre as two separate keys; nothing here keeps
		/// them consistent.
		/// </summary>
		[JsonProperty("head_dots_per_inch")]
		public int? HeadDotsPerInch { get; set; }

		[JsonProperty("head_dots_per_mm")]
		public int? HeadDotsPerMm { get; set; }

		/// <summary>
		/// The three supply tables are public fields without initializers; Newtonsoft still binds
		/// them through JsonProperty, but each stays null when its key is absent, so callers must
		/// check before iterating.
		/// </summary>
		[JsonProperty("supplies_media_roll")]
		public List<ZebraMediaRoll> SuppliesMediaRollTable;

		[JsonProperty("supplies_ribbon_cart")]
		public List<ZebraRibbonCart> SuppliesRibbonCartTable;

		[JsonProperty("supplies_media_cart")]
		public List<ZebraMediaCart> SuppliesMediaCartTable;
	}

	/// <summary>
	/// One tracked technical alert; every field except the index, the time included, is a string,
	/// with no typed date value.
	/// </summary>
	[Serializable()]
	public class ZebraAlert
	{
		[JsonProperty("tracked_alerts_index")]
		public int? AlertsIndex { get; set; }

		[JsonProperty("tracked_alerts_severity")]
		public string? AlertsSeverity { get; set; }

		[JsonProperty("tracked_alerts_training_level")]
		public string? AlertsTrainingLevel { get; set; }

		[JsonProperty("tracked_alerts_group")]
		public string? AlertsGroup { get; set; }

		[JsonProperty("tracked_alerts_code")]
		public string? AlertsCode { get; set; }

		[JsonProperty("tracked_alerts_time")]
		public string? AlertsTime { get; set; }
	}

	/// <summary>
	/// Root object of the document.
	/// </summary>
	[Serializable()]
	public class ZebraLabelPrinter
	{       
		[JsonProperty("schema_type")]
		public string? SchemaType { get; set; }

		[JsonProperty("schema_version")]
		public string? SchemaVersion { get; set; }

		[JsonProperty("data")]
		public ZebraData? ZebraData;

		[JsonProperty("technical_alerts")]
		public List<ZebraAlert> ZebraAlerts;

		/// <summary>
		/// Sets both schema strings to empty and creates an empty ZebraData and an empty alert
		/// list, so a new object has no null in these four members; the ZebraData it creates still
		/// has null supply tables.
		/// </summary>
		public ZebraLabelPrinter()
		{
			SchemaType = "";
			SchemaVersion = "";
			ZebraData = new ZebraData();
			ZebraAlerts = new List<ZebraAlert>();
		}
	}
}
