/*
 * Shows the measured properties of one soil layer of a survey component as a list of label and
 * value rows. RefreshData takes the component and layer number from the args and picks the first
 * layer in the component's soil name whose LayerNo equals that number. It then appends one row per
 * property to _cells in a fixed order. Each row object is created once and kept in its own field,
 * so a later RefreshData re-adds the same rows with their first values instead of rebuilding them.
 * Background shading alternates as rows are created, starting with the normal colour.
 */
using System;
using System.Globalization;
using RenraTec.Sync;
using Xamarin.Forms;

using RenraTec.SoilSurvey;


namespace BelroVan
{
    public class SoilSurveyComponentLayer_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Resolved in RefreshData: the component from the args, the requested layer number, and
        /// the matching layer whose values fill the rows.
        /// </summary>
        private SoilSurvey_CMP_Obj_V1 _Component;
        private String _LayerID;
        private SoilSurvey_SoilLayer_Obj_V1 _SoilSurveyComponentLayer;
        public String ScreenTitle { get { return "Layer Details"; } }
        /// <summary>
        /// One cached row per displayed property. A row is built only while its field is still
        /// null, so its label, value and colour are fixed at first build.
        /// </summary>
        CRCell_LabelAndValue LayerNo_LV;
        CRCell_LabelAndValue UDepth_LV;
        CRCell_LabelAndValue LDepth_LV;
        CRCell_LabelAndValue HznLit_LV;
        CRCell_LabelAndValue HznMas_LV;
        CRCell_LabelAndValue HznSuf_LV;
        CRCell_LabelAndValue HznMod_LV;
        CRCell_LabelAndValue Cofrag_LV;
        CRCell_LabelAndValue DOMSand_LV;
        CRCell_LabelAndValue VFSand_LV;
        CRCell_LabelAndValue TSand_LV;
        CRCell_LabelAndValue TSilt_LV;
        CRCell_LabelAndValue TClay_LV;
        CRCell_LabelAndValue OrgCarb_LV;
        CRCell_LabelAndValue Texture_LV;
        CRCell_LabelAndValue PHCA_LV;
        CRCell_LabelAndValue PH2_LV;
        CRCell_LabelAndValue Bases_LV;
        CRCell_LabelAndValue CEC_LV;
        CRCell_LabelAndValue KSat_LV;
        CRCell_LabelAndValue KP0_LV;
        CRCell_LabelAndValue KP10_LV;
        CRCell_LabelAndValue KP33_LV;
        CRCell_LabelAndValue KP1500_LV;
        CRCell_LabelAndValue BD_LV;
        CRCell_LabelAndValue EC_LV;
        CRCell_LabelAndValue CACO3_LV;
        CRCell_LabelAndValue Vonpost_LV;
        CRCell_LabelAndValue Wood_LV;
        private SoilSurveyComponentLayer_Args args;
        public SoilSurveyComponentLayer_ViewModel(NavigationState navigationState, SoilSurveyComponentLayer_Args _args) : base(navigationState)
        {
            args = _args;
            // The rows are built inside the constructor, using the args just stored, so the list
            // is filled before the view model is returned.
            RefreshData();
        }

        bool inhibitChangeEvents = false;

        public override void RefreshData()
        {
            inhibitChangeEvents = true;

            // With args, the component and layer number are taken from them. The search keeps the
            // first layer whose LayerNo string equals the requested ID, and it leaves
            // _SoilSurveyComponentLayer unchanged when nothing matches.
            if (args != null)
            {
                _Component = args.component;
                _LayerID = args.layerID;

                if (_Component != null)
                {
                    foreach (SoilSurvey_SoilLayer_Obj_V1 layer in _Component.SoilName.Layers)
                    {
                        if (layer.LayerNo == _LayerID)
                        {
                            _SoilSurveyComponentLayer = layer;
                            break;
                        }
                    }
                }
            }
            else
            {
                _Component = null;
            }

            // Shading flips after each newly created row, so the first row gets Normal, the second
            // AlternateCell, the third Normal, and so on. Rows already built keep the colour they
            // were first given.
            Boolean alternateshading = false;

            if (LayerNo_LV == null)
            {
                LayerNo_LV = new CRCell_LabelAndValue();
                LayerNo_LV.Label = "Layer No";
                LayerNo_LV.Value = _SoilSurveyComponentLayer.LayerNo;
                LayerNo_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            // The row is added whether it was just built or reused, so the order of these blocks
            // fixes the order of the list.
            _cells.Add(LayerNo_LV);

            if (UDepth_LV == null)
            {
                UDepth_LV = new CRCell_LabelAndValue();
                UDepth_LV.Label = "Upper Depth";
                // Depths are shown in centimetres, so an upper depth of 15 reads "15 cm".
                UDepth_LV.Value = $"{_SoilSurveyComponentLayer.UDepth.ToString(CultureInfo.InvariantCulture)} cm";
                UDepth_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(UDepth_LV);

            if (LDepth_LV == null)
            {
                LDepth_LV = new CRCell_LabelAndValue();
                LDepth_LV.Label = "Lower Depth";
                LDepth_LV.Value = $"{_SoilSurveyComponentLayer.LDepth.ToString(CultureInfo.InvariantCulture)} cm";
                LDepth_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(LDepth_LV);


            if (HznMas_LV == null)
            {
                HznMas_LV = new CRCell_LabelAndValue();
                HznMas_LV.Label = "Horizon Master Code";
                // Horizon master code and suffix are shown as the stored text, with no lookup.
                HznMas_LV.Value = _SoilSurveyComponentLayer.HznMas;
                HznMas_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(HznMas_LV);

            if (HznSuf_LV == null)
            {
                HznSuf_LV = new CRCell_LabelAndValue();
                HznSuf_LV.Label = "Horizon Suffix";
                HznSuf_LV.Value = _SoilSurveyComponentLayer.HznSuf;
                HznSuf_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(HznSuf_LV);

            if (VFSand_LV == null)
            {
                VFSand_LV = new CRCell_LabelAndValue();
                VFSand_LV.Label = "Very Fine Sand";
                // A value of -9 in a fraction field marks a missing value and is shown as "N/A".
                // Any other value gets a percent sign, so 35 gives "35%". Total sand, silt and
                // clay below follow the same rule.
                VFSand_LV.Value = _SoilSurveyComponentLayer.VFSand == -9 ? "N/A" : $"{_SoilSurveyComponentLayer.VFSand.ToString(CultureInfo.InvariantCulture)}%";
                VFSand_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(VFSand_LV);

            if (TSand_LV == null)
            {
                TSand_LV = new CRCell_LabelAndValue();
                TSand_LV.Label = "Total Sand";
                TSand_LV.Value = _SoilSurveyComponentLayer.TSand == -9 ? "N/A" : $"{_SoilSurveyComponentLayer.TSand.ToString(CultureInfo.InvariantCulture)}%";
                TSand_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(TSand_LV);

            if (TSilt_LV == null)
            {
                TSilt_LV = new CRCell_LabelAndValue();
                TSilt_LV.Label = "Total Silt";
                TSilt_LV.Value = _SoilSurveyComponentLayer.TSilt == -9 ? "N/A" : $"{_SoilSurveyComponentLayer.TSilt.ToString(CultureInfo.InvariantCulture)}%";
                TSilt_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(TSilt_LV);

            if (TClay_LV == null)
            {
                TClay_LV = new CRCell_LabelAndValue();
                TClay_LV.Label = "Total Clay";
                TClay_LV.Value = _SoilSurveyComponentLayer.TClay == -9 ? "N/A" : $"{_SoilSurveyComponentLayer.TClay.ToString(CultureInfo.InvariantCulture)}%";
                TClay_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(TClay_LV);

            // Texture stays empty unless sand, silt and clay are all present, meaning none is -9.
            // In that case the three percentages are looked up in the soil texture triangle and
            // its texture name is used. The texture is worked out on every call but stored in the
            // row only when the row is first created.
            String Texture = "";
            if (_SoilSurveyComponentLayer.TSand != -9 && _SoilSurveyComponentLayer.TSilt != -9 && _SoilSurveyComponentLayer.TClay != -9)
            {
                Texture = SoilTextureTriangle.GetTexture(Convert.ToDouble(_SoilSurveyComponentLayer.TSand), Convert.ToDouble(_SoilSurveyComponentLayer.TSilt), Convert.ToDouble(_SoilSurveyComponentLayer.TClay)).Texture;
            }

            if (Texture_LV == null)
            {
                Texture_LV = new CRCell_LabelAndValue();
                Texture_LV.Label = "Texture";
                Texture_LV.Value = Texture;
                Texture_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(Texture_LV);

            if (OrgCarb_LV == null)
            {
                OrgCarb_LV = new CRCell_LabelAndValue();
                OrgCarb_LV.Label = "Organic Carbon #";
                // Organic carbon gets a percent sign appended, so 1.5 gives "1.5%".
                OrgCarb_LV.Value = $"{_SoilSurveyComponentLayer.Orgcarb.ToString(CultureInfo.InvariantCulture)}%";
                OrgCarb_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(OrgCarb_LV);

            if (PHCA_LV == null)
            {
                PHCA_LV = new CRCell_LabelAndValue();
                PHCA_LV.Label = "PH as per calcium chloride";
                // pH, cation exchange capacity, bulk density, electrical conductivity and CaCO3
                // are shown as plain invariant-culture numbers with no unit.
                PHCA_LV.Value = _SoilSurveyComponentLayer.PHCA.ToString(CultureInfo.InvariantCulture);
                PHCA_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(PHCA_LV);

            if (PH2_LV == null)
            {
                PH2_LV = new CRCell_LabelAndValue();
                PH2_LV.Label = "PH as per project report";
                PH2_LV.Value = _SoilSurveyComponentLayer.PH2.ToString(CultureInfo.InvariantCulture);
                PH2_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(PH2_LV);

            if (CEC_LV == null)
            {
                CEC_LV = new CRCell_LabelAndValue();
                CEC_LV.Label = "Cation Exchange Capacity";
                CEC_LV.Value = _SoilSurveyComponentLayer.CEC.ToString(CultureInfo.InvariantCulture);
                CEC_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(CEC_LV);

            if (KSat_LV == null)
            {
                KSat_LV = new CRCell_LabelAndValue();
                KSat_LV.Label = "Saturated Hydraulic Conductivity";
                // Hydraulic conductivity carries its unit with no space, so 3.6 reads "3.6(cm/h)".
                KSat_LV.Value = $"{_SoilSurveyComponentLayer.KSat.ToString(CultureInfo.InvariantCulture)}(cm/h)";
                KSat_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(KSat_LV);

            if (BD_LV == null)
            {
                BD_LV = new CRCell_LabelAndValue();
                BD_LV.Label = "Bulk Density";
                BD_LV.Value = _SoilSurveyComponentLayer.BD.ToString(CultureInfo.InvariantCulture);
                BD_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(BD_LV);

            if (EC_LV == null)
            {
                EC_LV = new CRCell_LabelAndValue();
                EC_LV.Label = "Electrical Conductivity";
                EC_LV.Value = _SoilSurveyComponentLayer.EC.ToString(CultureInfo.InvariantCulture);
                EC_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(EC_LV);

            if (CACO3_LV == null)
            {
                CACO3_LV = new CRCell_LabelAndValue();
                CACO3_LV.Label = "CACO3";
                CACO3_LV.Value = _SoilSurveyComponentLayer.CACO3.ToString(CultureInfo.InvariantCulture);
                CACO3_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(CACO3_LV);
        }

        /// <summary>
        /// Returns to the home screen through the shared navigation coordinator.
        /// </summary>
        public void HomeButtonPressed()
        {
            navigationState.navigationCoordinator.Home();
        }

        public void BackButtonPressed()
        {
        }

    }

    /// <summary>
    /// Identifies the layer to show: the component whose soil name holds the layers, and the
    /// LayerNo string to match. This is the same LayerNo the component screen stores in each layer
    /// row's Tag.
    /// </summary>
    public class SoilSurveyComponentLayer_Args
    {
        public SoilSurvey_CMP_Obj_V1 component { get; set; }
        public String layerID { get; set; }
    }
}
