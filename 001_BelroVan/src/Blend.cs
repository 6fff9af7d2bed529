/*
 * Represents a fertilizer blend of up to six fertilizer slots, each a fertilizer ID plus a
 * percentage kept as a scaled integer, along with farm, description and display fields. The
 * constructor that takes a BlendDB copies that row into the fields through Load. Reload, RowID and
 * IFertilizerCount read that same row again, so they need an instance built from a BlendDB. The
 * farm and fertilizer getters build new objects on every call instead of caching them.
 * LbsPerImperialGallon and BlendFertilizers combine the slots with their percentages, and pricing
 * is delegated to BlendDB_Manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenraTec.Models;

namespace BelroVan
{
	public class Blend : global::RenraTec.Models.IBlend
	{
        /// <summary>
        /// Row key; Load fills it from blendDB.blendID, and it stays Guid.Empty until then.
        /// </summary>
        System.Guid _BlendID = System.Guid.Empty;
        public System.Guid BlendID
        {
            get { return _BlendID; }
            set { _BlendID = value; }
        }

        System.Guid _FarmID = System.Guid.Empty;
        public System.Guid FarmID
        {
            get { return _FarmID; }
            set { _FarmID = value; }
        }

        /// <summary>
        /// Looks the farm up on every read, using the user database captured in dbUser. The setter
        /// parses value.farmID, so that string must be a valid GUID; null sets the link to
        /// Guid.Empty.
        /// </summary>
        public FarmDB Farm
        {
            get { return FarmDB_Manager.getFarm(_FarmID.ToString(), dbUser); }
            set
            {
                if (value != null)
                    _FarmID = new System.Guid(value.farmID);
                else
                    _FarmID = System.Guid.Empty;
            }
        }

        /// <summary>
        /// The getter builds a new Farm for the current _FarmID on each call. This property and
        /// Farm both write _FarmID, so setting either one changes what the other returns.
        /// </summary>
        public global::RenraTec.Models.IFarm IFarm
        {
            get { return new Farm(dataContext, _FarmID); }
            set
            {
                if(value!=null)
                    _FarmID = value.FarmID;
                else
                    _FarmID = System.Guid.Empty;
            }
        }

        /// <summary>
        /// The field initializer runs when the Blend is constructed, so this instance keeps
        /// whichever user database the global navigation state held at that moment.
        /// </summary>
        private UserDatabase dbUser = Global.navigationState.userDatabase;

        private string _Description = "";
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Six fixed fertilizer slots; BlendFertilizers skips any slot whose ID is Guid.Empty.
        /// </summary>
        System.Guid _FertilizerID1 = System.Guid.Empty;
        System.Guid _FertilizerID2 = System.Guid.Empty;
        System.Guid _FertilizerID3 = System.Guid.Empty;
        System.Guid _FertilizerID4 = System.Guid.Empty;
        System.Guid _FertilizerID5 = System.Guid.Empty;
        System.Guid _FertilizerID6 = System.Guid.Empty;

        public System.Guid FertilizerID1
        {
            get { return _FertilizerID1; }
            set { _FertilizerID1 = value; }
        }
        /// <summary>
        /// Each read resolves the slot ID through FertilizerDB_Manager and returns null when no
        /// fertilizer row comes back. Writes store only the ID, and null sets the slot to
        /// Guid.Empty. Slots 2 to 6 below follow the same pattern with their own fields.
        /// </summary>
        public global::RenraTec.Models.IFertilizer IFertilizer1
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID1.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID1 = value.FertilizerID;
                else
                    _FertilizerID1 = System.Guid.Empty;
            }
        }
        public System.Guid FertilizerID2
        {
            get { return _FertilizerID2; }
            set { _FertilizerID2 = value; }
        }
        public global::RenraTec.Models.IFertilizer IFertilizer2
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID2.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID2 = value.FertilizerID;
                else
                    _FertilizerID2 = System.Guid.Empty;
            }
        }
        public System.Guid FertilizerID3
        {
            get { return _FertilizerID3; }
            set { _FertilizerID3 = value; }
        }
        public global::RenraTec.Models.IFertilizer IFertilizer3
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID3.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID3 = value.FertilizerID;
                else
                    _FertilizerID3 = System.Guid.Empty;
            }
        }
        public System.Guid FertilizerID4
        {
            get { return _FertilizerID4; }
            set { _FertilizerID4 = value; }
        }
        public global::RenraTec.Models.IFertilizer IFertilizer4
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID4.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID4 = value.FertilizerID;
                else
                    _FertilizerID4 = System.Guid.Empty;
            }
        }
        public System.Guid FertilizerID5
        {
            get { return _FertilizerID5; }
            set { _FertilizerID5 = value; }
        }
        public global::RenraTec.Models.IFertilizer IFertilizer5
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID5.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID5 = value.FertilizerID;
                else
                    _FertilizerID5 = System.Guid.Empty;
            }
        }
        public System.Guid FertilizerID6
        {
            get { return _FertilizerID6; }
            set { _FertilizerID6 = value; }
        }
        public global::RenraTec.Models.IFertilizer IFertilizer6
        {
            get
            {
                FertilizerDB f = FertilizerDB_Manager.getFertilizer(_FertilizerID6.ToString());
                if (f != null)
                    return new BelroVan.CoreModels.Fertilizer(dataContext, f);
                else
                    return null;
            }
            set
            {
                if (value != null)
                    _FertilizerID6 = value.FertilizerID;
                else
                    _FertilizerID6 = System.Guid.Empty;
            }
        }

        /// <summary>
        /// Percentages are stored as integers, and the real percentage is the integer divided by
        /// _FertilizerPctScale. With the default scale of 10000, an unscaled 255000 means 25.5
        /// percent.
        /// </summary>
        int _fertilizerPct1Unscaled = 0;
        int _fertilizerPct2Unscaled = 0;
        int _fertilizerPct3Unscaled = 0;
        int _fertilizerPct4Unscaled = 0;
        int _fertilizerPct5Unscaled = 0;
        int _fertilizerPct6Unscaled = 0;
        /// <summary>
        /// All six slots share this scale, so changing it rescales every percentage read without
        /// touching the stored integers.
        /// </summary>
        int _FertilizerPctScale = 10000;

        public int FertilizerPct1Unscaled
        {
            get { return _fertilizerPct1Unscaled; }
            set { _fertilizerPct1Unscaled = value; }
        }
        /// <summary>
        /// With scale 0 the integer is returned unchanged. The setter multiplies by the scale and
        /// rounds through Convert.ToInt32, which rounds to nearest with ties to even. For example,
        /// 12.34567 becomes 123456.7, is stored as 123457 and reads back as 12.3457. Results
        /// outside int range throw OverflowException.
        /// </summary>
        public double FertilizerPct1
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct1Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct1Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct1Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct1Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        public int FertilizerPct2Unscaled
        {
            get { return _fertilizerPct2Unscaled; }
            set { _fertilizerPct2Unscaled = value; }
        }
        public double FertilizerPct2
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct2Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct2Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct2Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct2Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        public int FertilizerPct3Unscaled
        {
            get { return _fertilizerPct3Unscaled; }
            set { _fertilizerPct3Unscaled = value; }
        }
        public double FertilizerPct3
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct3Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct3Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct3Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct3Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        public int FertilizerPct4Unscaled
        {
            get { return _fertilizerPct4Unscaled; }
            set { _fertilizerPct4Unscaled = value; }
        }
        public double FertilizerPct4
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct4Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct4Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct4Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct4Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        public int FertilizerPct5Unscaled
        {
            get { return _fertilizerPct5Unscaled; }
            set { _fertilizerPct5Unscaled = value; }
        }
        public double FertilizerPct5
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct5Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct5Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct5Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct5Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        public int FertilizerPct6Unscaled
        {
            get { return _fertilizerPct6Unscaled; }
            set { _fertilizerPct6Unscaled = value; }
        }
        public double FertilizerPct6
        {
            get
            {
                if (_FertilizerPctScale != 0)
                    return Convert.ToDouble(_fertilizerPct6Unscaled) / Convert.ToDouble(_FertilizerPctScale);
                else
                    return _fertilizerPct6Unscaled;
            }
            set
            {
                if (_FertilizerPctScale == 0)
                    _fertilizerPct6Unscaled = Convert.ToInt32(value);
                else
                    _fertilizerPct6Unscaled = Convert.ToInt32(value * Convert.ToDouble(_FertilizerPctScale));
            }
        }
        /// <summary>
        /// Nothing is checked here; setting 0 makes every percent getter return the raw integers.
        /// </summary>
        public int FertilizerPctScale
        {
            get { return _FertilizerPctScale; }
            set { _FertilizerPctScale = value; }
        }

        string _ColDescLine1 = "";
        string _ColDescLine2 = "";

        public string ColDescLine1
        {
            get { return _ColDescLine1; }
            set { _ColDescLine1 = value; }
        }
        public string ColDescLine2
        {
            get { return _ColDescLine2; }
            set { _ColDescLine2 = value; }
        }

        string _DefaultUnits = "";
        public string DefaultUnits
        {
            get { return _DefaultUnits; }
            set { _DefaultUnits = value; }
        }

        /// <summary>
        /// Default used when no row has been loaded; ClearObject resets the field to the same
        /// value.
        /// </summary>
        string _ApplicationPeriod = "Spring";
        public string ApplicationPeriod
        {
            get { return _ApplicationPeriod; }
            set { _ApplicationPeriod = value; }
        }

        bool _Obsolete = false;
        public bool Obsolete
        {
            get { return _Obsolete; }
            set { _Obsolete = value; }
        }

        string _VRShortName = "";
        public string VRShortName
        {
            get { return _VRShortName; }
            set { _VRShortName = value; }
        }

        bool _Liquid = false;
        public bool Liquid
        {
            get { return _Liquid; }
            set { _Liquid = value; }
        }

        /// <summary>
        /// Sums the six slots, each fertilizer's pounds per imperial gallon weighted by its share.
        /// For example, 60 percent of a 10 lbs/gal fertilizer plus 40 percent of a 12 lbs/gal one
        /// gives 6 + 4.8 = 10.8.
        /// </summary>
        public double LbsPerImperialGallon()
        {
            return 0 +
                    LbsPerImperialGallonForFertilizer(FertilizerID1, FertilizerPct1) +
                    LbsPerImperialGallonForFertilizer(FertilizerID2, FertilizerPct2) +
                    LbsPerImperialGallonForFertilizer(FertilizerID3, FertilizerPct3) +
                    LbsPerImperialGallonForFertilizer(FertilizerID4, FertilizerPct4) +
                    LbsPerImperialGallonForFertilizer(FertilizerID5, FertilizerPct5) +
                    LbsPerImperialGallonForFertilizer(FertilizerID6, FertilizerPct6);
        }

        private double LbsPerImperialGallonForFertilizer(System.Guid fertilizerID, double percent)
        {
            double res = 0.0;

            // A slot with zero or negative percent adds nothing and skips the database lookup, so
            // an unused slot at 0 costs no query.
            if (percent > 0)
            {
                CoreModels.Fertilizer fertilizer1 = new CoreModels.Fertilizer(dataContext, FertilizerDB_Manager.getFertilizer(fertilizerID.ToString()));
                // Percent is on a 0 to 100 scale, so 25.5 becomes the fraction 0.255.
                double dFertPercent = percent / 100;
                res = fertilizer1.LbsPerImperialGallon * dFertPercent;
            }

            return res;
        }

        bool _ExistsInDatabase = true;
        /// <summary>
        /// Set only by the second constructor and null after the first. Reload, RowID and
        /// IFertilizerCount dereference it.
        /// </summary>
        BlendDB blendDB;
        CRDataContext dataContext;

        /// <summary>
        /// Creates a blank blend with the field defaults; blendDB stays null, so Load returns false
        /// for this instance.
        /// </summary>
        public Blend(CRDataContext _dataContext)
        {
            dataContext = _dataContext;
        }

        public Blend(CRDataContext _dataContext, BlendDB _blendDB)
        {
            dataContext = _dataContext;
            // The row must be assigned before Load runs, because Load copies from blendDB, not
            // from the GUID passed to it.
            blendDB = _blendDB;
            Load(new Guid(_blendDB.blendID));
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Delete(bool AddRevision)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies every field again from the held row object and discards property changes made
        /// since. The row itself is not queried again here.
        /// </summary>
        public bool Reload()
        {
            return Load(new Guid(blendDB.blendID));
        }

        /// <summary>
        /// Returns false and leaves every field unchanged when no row is held. Each stored ID
        /// string must parse as a GUID; otherwise the Guid constructor throws partway through, and
        /// the fields copied before it have already been overwritten.
        /// </summary>
        public bool Load(System.Guid _blendID)
        {
            bool Loaded = false;

            if (blendDB != null)
            {
                // Client Database
                _BlendID = new Guid(blendDB.blendID);
                _FarmID = new Guid(blendDB.farmID);
                _Description = blendDB.description;

                _FertilizerID1 = new Guid(blendDB.fertilizerID1);
                _FertilizerID2 = new Guid(blendDB.fertilizerID2);
                _FertilizerID3 = new Guid(blendDB.fertilizerID3);
                _FertilizerID4 = new Guid(blendDB.fertilizerID4);
                _FertilizerID5 = new Guid(blendDB.fertilizerID5);
                _FertilizerID6 = new Guid(blendDB.fertilizerID6);

                int fertilizerPct1 = blendDB.fertilizerPct1;
                _fertilizerPct1Unscaled = Convert.ToInt32(fertilizerPct1);
                int fertilizerPct2 = blendDB.fertilizerPct2;
                _fertilizerPct2Unscaled = Convert.ToInt32(fertilizerPct2);
                int fertilizerPct3 = blendDB.fertilizerPct3;
                _fertilizerPct3Unscaled = Convert.ToInt32(fertilizerPct3);
                int fertilizerPct4 = blendDB.fertilizerPct4;
                _fertilizerPct4Unscaled = Convert.ToInt32(fertilizerPct4);
                int fertilizerPct5 = blendDB.fertilizerPct5;
                _fertilizerPct5Unscaled = Convert.ToInt32(fertilizerPct5);
                int fertilizerPct6 = blendDB.fertilizerPct6;
                _fertilizerPct6Unscaled = Convert.ToInt32(fertilizerPct6);

                int fertilizerPctScale = blendDB.fertilizerPctScale;
                _FertilizerPctScale = Convert.ToInt32(fertilizerPctScale);
                // A row with scale 0 holds whole percentages. Multiplying by 10000 and setting the
                // scale converts it to the scaled form, so a stored 25 becomes 250000 / 10000 =
                // 25.0.
                if (_FertilizerPctScale == 0)
                {
                    _fertilizerPct1Unscaled *= 10000;
                    _fertilizerPct2Unscaled *= 10000;
                    _fertilizerPct3Unscaled *= 10000;
                    _fertilizerPct4Unscaled *= 10000;
                    _fertilizerPct5Unscaled *= 10000;
                    _fertilizerPct6Unscaled *= 10000;

                    _FertilizerPctScale = 10000;
                }

                _ColDescLine1 = blendDB.colDescLine1;
                _ColDescLine2 = blendDB.colDescLine2;
                _DefaultUnits = blendDB.defaultUnits;
                _ApplicationPeriod = blendDB.applicationPeriod;
                _Obsolete = blendDB.obsolete;
                _VRShortName = blendDB.vrShortName;
                _Liquid = blendDB.liquid;

                _ExistsInDatabase = true;
                Loaded = true;
            }

            return Loaded;
        }

        /// <summary>
        /// Resets to a blank state with the scale set to 0, not 10000, so afterwards the percent
        /// getters return the raw integers.
        /// </summary>
        private void ClearObject()
        {
            _BlendID = System.Guid.Empty;
            _FarmID = System.Guid.Empty;
            _Description = "";

            _FertilizerID1 = System.Guid.Empty;
            _FertilizerID2 = System.Guid.Empty;
            _FertilizerID3 = System.Guid.Empty;
            _FertilizerID4 = System.Guid.Empty;
            _FertilizerID5 = System.Guid.Empty;
            _FertilizerID6 = System.Guid.Empty;

            _fertilizerPct1Unscaled = 0;
            _fertilizerPct2Unscaled = 0;
            _fertilizerPct3Unscaled = 0;
            _fertilizerPct4Unscaled = 0;
            _fertilizerPct5Unscaled = 0;
            _fertilizerPct6Unscaled = 0;
            _FertilizerPctScale = 0;

            _ColDescLine1 = "";
            _ColDescLine2 = "";
            _DefaultUnits = "";
            _ApplicationPeriod = "Spring";
            _Obsolete = false;
            _VRShortName = "";
            _Liquid = false;
        }

        /// <summary>
        /// string.CompareTo compares culture-sensitively, using the current culture.
        /// </summary>
        public int CompareTo(Blend other)
        {
            // Alphabetical order
            return Description.CompareTo(other.Description);
        }

        /// <summary>
        /// Builds the list in slot order 1 to 6, skipping slots whose ID is Guid.Empty. A slot with
        /// a non-empty ID and 0 percent is still included, and percentages are the scaled doubles.
        /// </summary>
        public List<CoreModels.BlendFertilizer> BlendFertilizers()
        {
            List<CoreModels.BlendFertilizer> fertilizerList = new List<CoreModels.BlendFertilizer>();
            List <Tuple<System.Guid, double>> fertilizers = new  List<Tuple<System.Guid, double>>();

            if (_FertilizerID1 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID1, FertilizerPct1));
            }

            if (_FertilizerID2 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID2, FertilizerPct2));
            }

            if (_FertilizerID3 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID3, FertilizerPct3));
            }

            if (_FertilizerID4 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID4, FertilizerPct4));
            }

            if (_FertilizerID5 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID5, FertilizerPct5));
            }

            if (_FertilizerID6 != System.Guid.Empty)
            {
                fertilizers.Add(new Tuple<Guid, double>(_FertilizerID6, FertilizerPct6));
            }

            foreach (var p in fertilizers)
            {
                // Every call performs one fertilizer lookup per filled slot; nothing is cached.
                CoreModels.Fertilizer fert = new CoreModels.Fertilizer(dataContext, FertilizerDB_Manager.getFertilizer(p.Item1.ToString()));

                if (fert != null)
                    fertilizerList.Add(new CoreModels.BlendFertilizer(p.Item2, fert));
            }

            return fertilizerList;
        }

        /// <summary>
        /// Reads the ID strings on the raw row rather than the _FertilizerIDn fields, so slot
        /// changes made through the properties after loading do not affect the count.
        /// </summary>
        public int IFertilizerCount()
        {
            // count the number of fertilizers associated with this blend
            int c = 0;
            if (blendDB.fertilizerID1 != null)
                c++;
            if (blendDB.fertilizerID2 != null)
                c++;
            if (blendDB.fertilizerID3 != null)
                c++;
            if (blendDB.fertilizerID4 != null)
                c++;
            if (blendDB.fertilizerID5 != null)
                c++;
            if (blendDB.fertilizerID6 != null)
                c++;

            return c;
        }

        /// <summary>
        /// Pricing is delegated to BlendDB_Manager, which receives this blend, the crop year and
        /// the data context.
        /// </summary>
        public global::RenraTec.PricePerQuantity IPricePerUnit(int cropYear)
        {
            return BlendDB_Manager.PricePerUnit(this, cropYear, dataContext);
        }


        /// <summary>
        /// Parses the held row's key again instead of returning _BlendID, so it needs blendDB to be
        /// set.
        /// </summary>
        public System.Guid RowID()
        {
            return new System.Guid(blendDB.blendID);
        }

    }
}
