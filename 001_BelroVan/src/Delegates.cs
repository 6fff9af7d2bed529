using BelroVan.Helper;
using CyvaVan.Helper;
using RenraTec;
using RenraTec.Images;

using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace BelroVan
{
	/// <summary>
	/// CRCell_CheckboxFourLine_SwitchChangedEvent
	/// </summary>
	public delegate void CRCell_CheckboxFourLine_SwitchChangedEvent(object Tag, bool switchChecked);

	/// <summary>
	/// CRCell_Checkbox_SwitchChangedEvent
	/// </summary>
	public delegate void CRCell_Checkbox_SwitchChangedEvent(object Tag);

	/// <summary>
	/// CRCell_DoubleLinkButton_ClickedEvent
	/// </summary>
	public delegate void CRCell_DoubleLinkButton_ClickedEvent(CRCell_DoubleLinkButton sender, object Tag);

	/// <summary>
	/// CRCell_EmailMenuButton_ClickedEvent
	/// </summary>
	public delegate void CRCell_EmailMenuButton_ClickedEvent();

	/// <summary>
	/// CRCell_HyperlinkPressed_Event
	/// </summary>
	public delegate void CRCell_HyperlinkPressedEvent(string url);

	/// <summary>
	/// CRCell_Image1_ImagePressed_Event
	/// </summary>
	public delegate void CRCell_Image1_ImagePressedEvent(Object Tag);

	/// <summary>
	/// CRCell_ImageAndButton_ImagePressedEvent
	/// </summary>
	public delegate void CRCell_ImageAndButton_ImagePressedEvent(Object Tag);

	/// <summary>
	/// CRCell_LinkButton_ClickedEvent.
	/// </summary>
	public delegate void CRCell_LinkButton_ClickedEvent(Object Tag);

	/// <summary>
	/// CRCell_MenuButton_ClickedEvent
	/// </summary>
	public delegate void CRCell_MenuButton_ClickedEvent();

	/// <summary>
	/// CRCell_PressedEvent
	/// </summary>
	public delegate void CRCell_PressedEvent(Object tag);

	/// <summary>
	/// CRCell_TextBox_TextChanged_Event
	/// </summary>
	public delegate void CRCell_TextBox_TextChanged_Event(CRCell_TextBox sender, string text);

	/// <summary>
	/// CRCell_TextBox_TextChanged_Event2
	/// </summary>
	public delegate void CRCell_TextBox_TextChanged_Event2(CRCell_TextBox sender, string text, Object tag);

	/// <summary>
	/// CRCell_TextChangedOnListItem_ClickedEvent.
	/// </summary>
	public delegate void CRCell_TextChangedOnListItem_ClickedEvent(Object tag, string text);

	/// <summary>
	/// CRCell_TextChanged_ClickedEvent
	/// </summary>
	public delegate void CRCell_TextChanged_ClickedEvent(CRCell sender, string text);

	/// <summary>
	/// CropPlantingVarietyCallback
	/// </summary>
	public delegate void CropPlantingVarietyCallback(CropPlantingVarietyDB cropPlantingVariety);

	/// <summary>
	/// DownloadFileReferenceRequest_StatusChangedEvent
	/// </summary>
	public delegate void DownloadFileReferenceRequest_StatusChangedEvent(DownloadFileReferenceRequest request);

	/// <summary>
	/// FieldOperationBlendCallback
	/// </summary>
	public delegate void FieldOperationBlendCallback(FieldOperationBlendDB fieldOperationBlend);

	/// <summary>
	/// FieldOperationFertilizerCallback
	/// </summary>
	public delegate void FieldOperationFertilizerCallback(FieldOperationFertilizerDB fieldOperationFertilizer);

	/// <summary>
	/// FieldOperationProductCallback
	/// </summary>
	public delegate void FieldOperationProductCallback(FieldOperationProductDB fieldOperationProduct);

	/// <summary>
	/// FieldOperationSeedRateCallback
	/// </summary>
	public delegate void FieldOperationSeedRateCallback(FieldOperationSeedRateDB fieldOperationSeedRate);

	/// <summary>
	/// FieldOperationYieldCallback
	/// </summary>
	public delegate void FieldOperationYieldCallback(CropPlantingYieldDB cropPlantingYieldDB);

	/// <summary>
	/// FieldScoutingCallback
	/// </summary>
	public delegate void FieldScoutingCallback();

	/// <summary>
	/// FieldSelected_Event.
	/// </summary>
	public delegate Task FieldSelectedEvent(FarmDB farmDB, FieldDB fieldDB);

	/// <summary>
	/// FieldWorkOrderBlendCallback
	/// </summary>
	public delegate void FieldWorkOrderBlendCallback(FieldWorkOrderBlendDB fieldWorkOrderBlend);

	/// <summary>
	/// FieldWorkOrderFertilizerCallback
	/// </summary>
	public delegate void FieldWorkOrderFertilizerCallback(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizer);

	/// <summary>
	/// FieldWorkOrderProductCallback
	/// </summary>
	public delegate void FieldWorkOrderProductCallback(FieldWorkOrderProductDB fieldWorkOrderProduct);

	/// <summary>
	/// FieldWorkOrderSeedRateCallback
	/// </summary>
	public delegate void FieldWorkOrderSeedRateCallback(FieldWorkOrderSeedRateDB fieldWorkOrderSeedRate);

	/// <summary>
	/// FieldWorkOrder_SelectMix_Callback
	/// </summary>
	public delegate void FieldWorkOrder_SelectMix_Callback(ProductMixDB productMixDB);

	/// <summary>
	/// ItemNeedsScroll_Event
	/// </summary>
	public delegate void ItemNeedsScrollEvent(int itemToScrollTo);
}

namespace BelroVan.ViewModels
{
	/// <summary>
	/// ObservationCountChangedCallback
	/// </summary>
	public delegate void ObservationCountChangedCallback(string tag, string count);
}
