/*
 * Shows one component of a field's soil survey polygon: its percentage, soil name, slope and
 * stone, a set of coded classifications translated through lookup tables, and a separate list of
 * its layers. RefreshData reads the field's polygon from the local cache, parses its JSON and
 * picks the component whose CMPID equals the requested ID. It then appends cached detail rows to
 * _cells and one row per layer to LayerCells. Each layer row carries its LayerNo in its Tag.
 * LayerDetailRow_Pressed passes that LayerNo with the component to open the layer screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using RenraTec.Sync;
using Xamarin.Forms;

using RenraTec.SoilSurvey;
using static RenraTec.SoilSurvey.SoilSurvey_Charts;

namespace BelroVan
{
    public class SoilSurveyComponent_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Filled by RefreshData from the args. _SoilSurveyComponent is the component whose CMPID
        /// matched, and it feeds every row and the layer command.
        /// </summary>
        private FieldDB _FieldDB;
        private int _ComponentID;
        private SoilSurvey_CMP_Obj_V1 _SoilSurveyComponent;
        public String ScreenTitle { get { return "Component Details"; } }
        /// <summary>
        /// One cached row per displayed property, built only while its field is null, as on the
        /// layer screen.
        /// </summary>
        CRCell_LabelAndValue component_LV;
        CRCell_LabelAndValue percent_LV;
        CRCell_LabelAndValue slope_LV;
        CRCell_LabelAndValue stone_LV;
        CRCell_LabelAndValue LOCSF_LV;
        CRCell_LabelAndValue prov_LV;
        CRCell_LabelAndValue soilCode_LV;
        CRCell_LabelAndValue mod_LV;
        CRCell_LabelAndValue prof_LV;
        CRCell_LabelAndValue soilID_LV;
        CRCell_LabelAndValue cmpID_LV;
        CRCell_LabelAndValue soilName_LV;
        CRCell_LabelAndValue kind_LV;
        CRCell_LabelAndValue waterTBL_LV;
        CRCell_LabelAndValue rootRestri_LV;
        CRCell_LabelAndValue restrType_LV;
        CRCell_LabelAndValue drain_LV;
        CRCell_LabelAndValue PMTex1_LV;
        CRCell_LabelAndValue PMTex2_LV;
        CRCell_LabelAndValue PMTex3_LV;
        CRCell_LabelAndValue PMChem1_LV;
        CRCell_LabelAndValue PMChem2_LV;
        CRCell_LabelAndValue PMChem3_LV;
        CRCell_LabelAndValue MDep1_LV;
        CRCell_LabelAndValue MDep2_LV;
        CRCell_LabelAndValue MDep3_LV;
        CRCell_LabelAndValue Order2_LV;
        CRCell_LabelAndValue GGroup2_LV;
        CRCell_LabelAndValue GGroup3_LV;
        CRCell_LabelAndValue Order3_LV;
        CRCell_LabelAndValue SGroup3_LV;

        /// <summary>
        /// Layer rows are kept apart from the detail rows in _cells so they can be bound to their
        /// own list.
        /// </summary>
        private ObservableCollection<CRCell> layerCells;
        public ObservableCollection<CRCell> LayerCells
        {
            get { return layerCells; }
            set { layerCells = value; OnPropertyChanged("LayerCells"); }
        }

        private SoilSurveyComponent_Args args;
        public SoilSurveyComponent_ViewModel(NavigationState navigationState, SoilSurveyComponent_Args _args) : base(navigationState)
        {
            args = _args;
            // Must exist before RefreshData runs, because RefreshData adds the layer rows to it.
            LayerCells = new ObservableCollection<CRCell>();
            RefreshData();
        }

        public override void RefreshData()
        {
            if (args != null)
            {
                _FieldDB = args.fieldDB;
                _ComponentID = args.componentID;

                if (_FieldDB != null)
                {
                    // The polygon is read from the cache only. When this screen is opened from the
                    // field screen's rows, the polygon is there, because those rows are built only
                    // from a cached polygon.
                    SoilSurveyPolygonCacheDB polygon = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB(_FieldDB.soilSurveyPolygonID, navigationState.userDatabase);
                    SoilSurvey_Polygon_Obj_V1 obj = SoilSurveyPolygonCache_Manager.FromJson(polygon.polygonjson);
                    // The first component whose CMPID equals the requested ID is kept. With no
                    // match, _SoilSurveyComponent keeps its previous value.
                    foreach (SoilSurvey_CMP_Obj_V1 comp in obj.Components) {
                        if (comp.CMPID == _ComponentID)
                        {
                            _SoilSurveyComponent = comp;
                            break;
                        }
                    }
                }
            }
            else
            {
                _FieldDB = null;
            }

            // Each row is built once and reused, and shading alternates only as rows are built, so
            // the first row is Normal and the next AlternateCell.
            Boolean alternateshading = false;

            if (component_LV == null)
            {
                component_LV = new CRCell_LabelAndValue();
                // The first row pairs the component number with its share, so component 1 at 60
                // percent reads "CMP 1" and "60%".
                component_LV.Label = $"CMP {_SoilSurveyComponent.CMP.ToString(CultureInfo.InvariantCulture)}";
                component_LV.Value = $"{_SoilSurveyComponent.Percent.ToString(CultureInfo.InvariantCulture)}%";
                component_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(component_LV);

            if (soilName_LV == null)
            {
                soilName_LV = new CRCell_LabelAndValue();
                soilName_LV.Label = "Soil Name";
                soilName_LV.Value = _SoilSurveyComponent.SoilName.SoilName;
                soilName_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(soilName_LV);

            if (slope_LV == null)
            {
                slope_LV = new CRCell_LabelAndValue();
                slope_LV.Label = "Slope";
                // Slope and stone are shown as the text stored on the component, with no table
                // lookup.
                slope_LV.Value = _SoilSurveyComponent.Slope;
                slope_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(slope_LV);

            if (stone_LV == null)
            {
                stone_LV = new CRCell_LabelAndValue();
                stone_LV.Label = "Stone";
                stone_LV.Value = _SoilSurveyComponent.Stone;
                stone_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(stone_LV);

            if (waterTBL_LV == null)
            {
                waterTBL_LV = new CRCell_LabelAndValue();
                // Coded soil-name attributes are translated through their lookup tables. Each row
                // shows the entry's EntryClass text, not the raw code.
                var ent = WaterTable.GetTableEntry(_SoilSurveyComponent.SoilName.WaterTBL);
                waterTBL_LV.Label = "Water Table";
                waterTBL_LV.Value = ent.EntryClass;
                waterTBL_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(waterTBL_LV);

            if (rootRestri_LV == null)
            {
                rootRestri_LV = new CRCell_LabelAndValue();
                var ent = RootRestriction.GetTableEntry(_SoilSurveyComponent.SoilName.RootRestri);
                rootRestri_LV.Label = "Root Restriction";
                rootRestri_LV.Value = ent.EntryClass;
                rootRestri_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(rootRestri_LV);

            if (restrType_LV == null)
            {
                restrType_LV = new CRCell_LabelAndValue();
                var ent = RootRestrictionType.GetTableEntry(_SoilSurveyComponent.SoilName.RestrType);
                restrType_LV.Label = "Restriction Type";
                restrType_LV.Value = ent.EntryClass;
                restrType_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(restrType_LV);

            if (drain_LV == null)
            {
                drain_LV = new CRCell_LabelAndValue();
                var ent = Drainage.GetTableEntry(_SoilSurveyComponent.SoilName.Drainage);
                drain_LV.Label = "Drainage";
                drain_LV.Value = ent.EntryClass;
                drain_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(drain_LV);

            if (PMTex1_LV == null)
            {

                PMTex1_LV = new CRCell_LabelAndValue();
                // Only the first two parent-material textures and the first chemistry and
                // deposition codes are looked up and shown.
                var ent = PMTexture.GetTableEntry(_SoilSurveyComponent.SoilName.PMTex1);
                PMTex1_LV.Label = "Parent Material Texture 1";
                PMTex1_LV.Value = ent.EntryClass;
                PMTex1_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(PMTex1_LV);

            if (PMTex2_LV == null)
            {

                PMTex2_LV = new CRCell_LabelAndValue();
                var ent = PMTexture.GetTableEntry(_SoilSurveyComponent.SoilName.PMTex2);
                PMTex2_LV.Label = "Parent Material Texture 2";
                PMTex2_LV.Value = ent.EntryClass;
                PMTex2_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(PMTex2_LV);

            if (PMChem1_LV == null)
            {

                PMChem1_LV = new CRCell_LabelAndValue();
                var ent = Chem.GetTableEntry(_SoilSurveyComponent.SoilName.PMChem1);
                PMChem1_LV.Label = "Parent Chem";
                PMChem1_LV.Value = ent.EntryClass;
                PMChem1_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(PMChem1_LV);

            if (MDep1_LV == null)
            {
                MDep1_LV = new CRCell_LabelAndValue();
                var ent = ModeOfDeposition.GetTableEntry(_SoilSurveyComponent.SoilName.MDep1);
                MDep1_LV.Label = "Mode Of Deposition";
                MDep1_LV.Value = ent.EntryClass;
                MDep1_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(MDep1_LV);

            if (GGroup3_LV == null)
            {

                GGroup3_LV = new CRCell_LabelAndValue();
                var ent = SoilGreatGroup.GetTableEntry(_SoilSurveyComponent.SoilName.GGroup3);
                GGroup3_LV.Label = "Soil Great Group";
                GGroup3_LV.Value = ent.EntryClass;
                GGroup3_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(GGroup3_LV);

            if (Order3_LV == null)
            {
                Order3_LV = new CRCell_LabelAndValue();
                var ent = SoilOrder.GetTableEntry(_SoilSurveyComponent.SoilName.Order3);
                Order3_LV.Label = "Soil Order";
                Order3_LV.Value = ent.EntryClass;
                Order3_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(Order3_LV);

            if (SGroup3_LV == null)
            {

                SGroup3_LV = new CRCell_LabelAndValue();
                SGroup3_LV.Label = "Soil Subgroup";
                // The subgroup lookup takes the great-group row's displayed class text together
                // with the subgroup code, so the great-group row must be built first. Moving this
                // block above it would read Value from a still-null row.
                var ent=SGroup3.GetTableEntry(GGroup3_LV.Value, _SoilSurveyComponent.SoilName.SGroup3);
                SGroup3_LV.Value = ent.EntryClass;
                SGroup3_LV.BGColor = alternateshading ? CRCell_Color.AlternateCell : CRCell_Color.Normal;
                alternateshading = !alternateshading;
            }
            _cells.Add(SGroup3_LV);

            // A new header is created on each call and separates the detail rows from the layer
            // section.
            CRCell_SectionHeader header = new CRCell_SectionHeader();
            header.title = "Component Layers";
            _cells.Add(header);

            List<CRCell> cells = new List<CRCell>();
            List<SoilSurvey_SoilLayer_Obj_V1> layers = _SoilSurveyComponent.SoilName.Layers;

            alternateshading = false;
            // Each layer row reads like "A (0 to 15cm)", built from its LayerNo and depths. Its
            // value is the soil texture name, left empty when sand, silt or clay is -9.
            foreach (SoilSurvey_SoilLayer_Obj_V1 layer in layers)
            {
                CRCell_LabelAndValue cell = new CRCell_LabelAndValue();
                cell.Label = $"{layer.LayerNo} ({layer.UDepth.ToString(CultureInfo.InvariantCulture)} to {layer.LDepth}cm)";
                string Texture = "";
                if (layer.TSand != -9 && layer.TSilt != -9 && layer.TClay != -9)
                {
                    Texture = SoilTextureTriangle.GetTexture(Convert.ToDouble(layer.TSand), Convert.ToDouble(layer.TSilt), Convert.ToDouble(layer.TClay)).Texture;
                }
                cell.Value = Texture;
                // The LayerNo in the Tag is what LayerDetailRow_Pressed passes on, and what the
                // layer screen matches against the component's layers.
                cell.Tag = layer.LayerNo;
                LayerCells.Add(cell);
                alternateshading = !alternateshading;
            }
        }


        

        /// <summary>
        /// A new Command is built on each read of the property. Only string tags open the layer
        /// screen. That screen receives the whole component, so it can find the layer without
        /// reloading the polygon.
        /// </summary>
        public ICommand LayerDetailRow_Pressed => new Command<object>((object Tag) => {
            if (Tag is string)
            {
                string layerid = Tag as string;
                navigationState.navigationCoordinator.DisplaySoilSurveyComponentLayerScreen(_SoilSurveyComponent, layerid);
            }
        });

    }

    /// <summary>
    /// Identifies the field whose cached polygon is read, and the CMPID of the component to show,
    /// which is the ID carried in the field screen's row Tag.
    /// </summary>
    public class SoilSurveyComponent_Args
    {
        public FieldDB fieldDB { get; set; }
        public int componentID { get; set; }
    }
}
