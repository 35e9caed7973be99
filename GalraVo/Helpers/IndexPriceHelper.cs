/*
 * Keeps one shared set of IndexModel objects, one per index code, and keeps them current from two
 * service fetches and from incremental price messages. _listIndexAll holds the objects and
 * _indexDictionary maps each code to its position there. Both grow together, and existing objects
 * are never replaced, so any list holding one sees later updates. GetDataIndex loads the Hsx list
 * and then the Hnx list through the IIndexService taken from the container and merges them into
 * the shared set. Loading flags stop repeat loads until RefreshData or ResetData clears them, and
 * IndexPropertyHelper supplies the lookup tables that turn message field keys into property slots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using GalraVo.Services.Index;
using Prism.Ioc;

namespace GalraVo.Helpers
{
    public class IndexPriceHelper
    {
        private static IndexPriceHelper _indexPriceHelper;

        List<IndexModel> _listIndexAll = new List<IndexModel>();
        List<IndexModel> _listIndexHnx = new List<IndexModel>();
        List<IndexModel> _listIndexHsx = new List<IndexModel>();
        /// <summary>
        /// Maps an index code to its position in _listIndexAll; every add to one is matched by an
        /// add to the other, so the stored position stays valid.
        /// </summary>
        Dictionary<string, int> _indexDictionary = new Dictionary<string, int>();
        private IIndexService _indexService;
        /// <summary>
        /// _isLoadingData stays true after a successful load, which makes later GetDataIndex calls
        /// skip fetching until it is cleared.
        /// </summary>
        private bool _isLoadingData;
        private bool _isLoadingHose;
        private bool _isLoadingHnx;
        /// <summary>
        /// Counts consecutive empty fetches; when the count reaches 5 the retry loop stops.
        /// </summary>
        private int _numReloadDataHsx;
        private int _numReloadDataHnx;

        /// <summary>
        /// The service comes from the app's Prism container, so Application.Current must already be
        /// the App instance before the first Instance() call.
        /// </summary>
        IndexPriceHelper()
        {
            var app = Application.Current as App;
            _indexService = app.Container.Resolve<IIndexService>();
        }

        /// <summary>
        /// Creates the single instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static IndexPriceHelper Instance()
        {
            return _indexPriceHelper ??
                   (_indexPriceHelper = new IndexPriceHelper());
        }

        /// <summary>
        /// Fills listIndex with the shared object for each requested code. A code not yet known
        /// gets a placeholder with zero change, quantity and value, and it is registered in the
        /// shared set so that a later fetch or price update fills it in instead of adding a second
        /// object. A duplicate name adds the same object twice.
        /// </summary>
        public void InstanceIndexObject(ref ObservableCollection<IndexModel> listIndex, List<string> nameIndexList)
        {
            // Next free position, incremented with each placeholder that is added.
            var indexCount = _listIndexAll.Count();
            foreach (var v in nameIndexList)
                if (_indexDictionary.ContainsKey(v))
                {
                    var index = _indexDictionary[v];
                    var indexObject = _listIndexAll[index];
                    listIndex.Add(indexObject);
                }
                else
                {
                    var indexObject = new IndexModel
                    {
                        IndexCode = v,
                        IsSaveModelIndex = true,
                        Change = "0",
                        ChangePercent = "0",
                        TotalQty = "0",
                        TotalValue = "0"
                    };
                    listIndex.Add(indexObject);
                    _listIndexAll.Add(indexObject);
                    _indexDictionary.Add(v, indexCount++);
                }
        }

        public void InstanceIndexObjectHnx(ref List<IndexModel> listIndex)
        {
            // Swaps the caller's reference to the shared Hnx list only after a successful load;
            // until then the caller's list is left as it was.
            if (_listIndexHnx.Any()) listIndex = _listIndexHnx;
        }

        public void InstanceIndexObjectHsx(ref List<IndexModel> listIndex)
        {
            if (_listIndexHsx.Any()) listIndex = _listIndexHsx;
        }

        /// <summary>
        /// Applies a partial update: for each index code in the message, only the fields it carries
        /// are written to the shared object. Codes not registered yet are skipped, and nothing
        /// happens before the first registration. Every field key must exist in
        /// IndexPropertyHelper.PropertyIndex; keys that map to 5, 6 or 7 match no case and change
        /// nothing.
        /// </summary>
        public void UpdateIndexPrice(IndexPriceDto obj)
        {
            if (!_listIndexAll.Any()) return;

            foreach (var item in obj)
            {
                var subModels = obj[item.Key];
                var keys = subModels.Keys.ToList();

                if (!_indexDictionary.ContainsKey(item.Key)) continue;

                var index = _indexDictionary[item.Key];
                var indexObject = _listIndexAll[index];

                foreach (var key in keys)
                    switch (IndexPropertyHelper.PropertyIndex[key])
                    {
                        case 0:
                            indexObject.Change = subModels[key];
                            break;
                        case 1:
                            indexObject.ChangePercent = subModels[key];
                            break;
                        case 2:
                            indexObject.IndexValue = subModels[key];
                            break;
                        case 3:
                            indexObject.TotalQty = subModels[key];
                            break;
                        case 4:
                            // The stored text is the number, a space and the localized resource
                            // text.
                            indexObject.TotalValue = subModels[key] + " " + AppResources._1143;
                            break;
                    }
            }
        }

        /// <summary>
        /// Merges a fetched list: for known codes the values are copied into the existing object,
        /// which keeps its identity, and new codes register the fetched object itself. It always
        /// completes with true.
        /// </summary>
        public Task<bool> UpdateIndePrice(List<IndexModel> listIndex)
        {
            var indexCount = _listIndexAll.Count();

            // Update data
            foreach (var item in listIndex)
                if (_indexDictionary.ContainsKey(item.IndexCode))
                {
                    var index = _indexDictionary[item.IndexCode];
                    var indexObject = _listIndexAll[index];
                    UpdateIndexPrice(item, ref indexObject);
                }
                else
                {
                    _indexDictionary.Add(item.IndexCode, indexCount++);
                    _listIndexAll.Add(item);
                }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Copies the five price fields only; other fields of obj, such as IsSaveModelIndex, keep
        /// their values.
        /// </summary>
        private void UpdateIndexPrice(IndexModel newData, ref IndexModel obj)
        {
            obj.IndexValue = newData.IndexValue;
            obj.Change = newData.Change;
            obj.ChangePercent = newData.ChangePercent;
            obj.TotalQty = newData.TotalQty;
            obj.TotalValue = newData.TotalValue;
        }

        /// <summary>
        /// GetDataIndex sets this to true when the last load did not end with both lists loaded.
        /// </summary>
        public bool IsLossDataIndex;

        /// <summary>
        /// Loads Hsx and then Hnx. If _isLoadingData is already true, it returns true without
        /// fetching. If either load fails or throws, all the flags are cleared so the next call
        /// tries again, and false is returned.
        /// </summary>
        public async Task<bool> GetDataIndex()
        {
            try
            {
                if (!_isLoadingData)
                {
                    _isLoadingData = true;
                    var isSuccessHsx = await GetDataIndexHsx();
                    var isSuccessHnx = await GetDataIndexHnx();
                    if (!isSuccessHnx || !isSuccessHsx) _isLoadingData = false;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                _isLoadingHose = false;
                _isLoadingHnx = false;
                _isLoadingData = false;
            }

            IsLossDataIndex = !_isLoadingData;

            return _isLoadingData;
        }

        public async Task<bool> GetDataIndexHnx()
        {
            // A load that is running or already finished leaves the flag true, so this returns
            // true without fetching again.
            if (_isLoadingHnx) return _isLoadingHnx;

            _isLoadingHnx = true;

            // Retry limit, traced: each empty response raises the counter, from 1 up to 5, across
            // recursive calls. The sixth call sees 5, resets the counter and returns false without
            // fetching.
            if (_numReloadDataHnx >= 5)
            {
                _numReloadDataHnx = 0;
                _isLoadingHnx = false;

                return _isLoadingHnx;
            }

            var dataHnx = await _indexService.GetIndexHnx();
            if (dataHnx == null || !dataHnx.Any())
            {
                _numReloadDataHnx++;

                // Cleared before recursing, otherwise the guard at the top would return at once.
                _isLoadingHnx = false;
                return await GetDataIndexHnx();
            }

            _numReloadDataHnx = 0;
            var isUpdatedHnx = await UpdateIndePrice(dataHnx);
            // Rebuilds the Hnx list from the shared objects rather than the fetched ones, so it
            // holds the instances that later updates write to; every code is in the dictionary
            // after the merge above.
            _listIndexHnx = dataHnx.Select(x => _listIndexAll[_indexDictionary[x.IndexCode]]).ToList();

            return isUpdatedHnx;
        }

        /// <summary>
        /// Follows the same flow as GetDataIndexHnx for the Hsx list, using its own flag and retry
        /// counter.
        /// </summary>
        public async Task<bool> GetDataIndexHsx()
        {
            if (_isLoadingHose) return _isLoadingHose;

            _isLoadingHose = true;

            if (_numReloadDataHsx >= 5)
            {
                _numReloadDataHsx = 0;
                _isLoadingHose = false;

                return _isLoadingHose;
            }

            var dataHsx = await _indexService.GetIndexHsx();
            if (dataHsx == null || !dataHsx.Any())
            {
                _numReloadDataHsx++;

                _isLoadingHose = false;
                return await GetDataIndexHsx();
            }

            _numReloadDataHsx = 0;
            var isUpdatedHsx = await UpdateIndePrice(dataHsx);
            _listIndexHsx = dataHsx.Select(x => _listIndexAll[_indexDictionary[x.IndexCode]]).ToList();

            return isUpdatedHsx;
        }

        /// <summary>
        /// Cached raw text used by GetMarketStatus; RefreshData and ResetData clear it.
        /// </summary>
        private string _dataHose;
        private bool _isLoadingDataHose;

        /// <summary>
        /// Fetches once and caches the result, then reads the STAT_ControlCode entry from that text
        /// parsed as a string-to-string JSON object. Returns null when the text is empty or the key
        /// is absent.
        /// </summary>
        public async Task<string> GetMarketStatus()
        {
            if (string.IsNullOrEmpty(_dataHose)) _dataHose = await GetDataIndexHose();

            if (!string.IsNullOrEmpty(_dataHose))
            {
                var keyValueAsdf = JsonConvert.DeserializeObject<Dictionary<string, string>>(_dataHose);
                if (keyValueAsdf != null)
                    if (keyValueAsdf.ContainsKey("STAT_ControlCode"))
                        return keyValueAsdf["STAT_ControlCode"];
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string when a fetch is already running, when the cache is already
        /// filled or when the call throws; otherwise returns the string form of the fetched Hsx
        /// data.
        /// </summary>
        private async Task<string> GetDataIndexHose()
        {
            var result = "";
            if (_isLoadingDataHose) return result;

            _isLoadingDataHose = true;
            try
            {
                if (string.IsNullOrEmpty(_dataHose))
                {
                    var model = await _indexService.GetIndexHsx();
                    result = model.ToString();
                }
            }
            catch (Exception)
            {
                //Ignored
            }

            _isLoadingDataHose = false;

            return result;
        }

        /// <summary>
        /// Clears all loading flags and the cached market text, then reloads; it is async void, so
        /// callers cannot await its completion.
        /// </summary>
        public async void RefreshData()
        {
            _isLoadingHnx = false;
            _isLoadingHose = false;
            _dataHose = null;
            _isLoadingData = false;

            await GetDataIndex();
        }

        /// <summary>
        /// Clears the same state as RefreshData without reloading, so the next GetDataIndex or
        /// GetMarketStatus call fetches again.
        /// </summary>
        public void ResetData()
        {
            _isLoadingHnx = false;
            _isLoadingHose = false;
            _dataHose = null;
            _isLoadingData = false;
        }
    }

    public class IndexPropertyHelper
    {
        public static Dictionary<string, int> HsxIndexDic = new Dictionary<string, int>
        {
            {"VN100", 1},
            {"VN30", 2},
            {"VNALL", 3},
            {"VNI", 0},
            {"VNMID", 4},
            {"VNSML", 5},
            {"VNXALL", 6}
        };

        public static Dictionary<string, int> HnxIndexDic = new Dictionary<string, int>
        {
            {"HNX30", 0},
            {"HNXCON", 1},
            {"HNXFIN", 2},
            {"HNXINDEX", 3},
            {"HNXLCAP", 4},
            {"HNXMAN", 5},
            {"HNXMSCAP", 6},
            {"UPCOM", 7}
        };

        /// <summary>
        /// The values are the case numbers used by the switch in UpdateIndexPrice.
        /// </summary>
        public static Dictionary<string, int> PropertyIndex = new Dictionary<string, int>
        {
            {"Change", 0},
            {"ChangePercent", 1},
            {"IndexValue", 2},
            {"TotalQty", 3},
            {"TotalValue", 4},
            {"CountInc", 5},
            {"CountEqual", 6},
            {"CountDown", 7}
        };

        public static Dictionary<string, string> KeyIndex = new Dictionary<string, string>
        {
            {IndexHNXConstants.HNX30, "HNX30"},
            {IndexHNXConstants.HNXCon, "HNXCON"},
            {IndexHNXConstants.HNXFin, "HNXFIN"},
            {IndexHNXConstants.HNXIndex, "HNXINDEX"},
            {IndexHNXConstants.HNXLCap, "HNXLCAP"},
            {IndexHNXConstants.HNXMan, "HNXMAN"},
            {IndexHNXConstants.HNXMSCap, "HNXMSCAP"},
            {IndexHNXConstants.UpCom, "UPCOM"},
            {IndexHSXConstants.VN100, "VN100"},
            {IndexHSXConstants.VN30, "VN30"},
            {IndexHSXConstants.VNALL, "VNALL"},
            {IndexHSXConstants.VNI, "VNI"},
            {IndexHSXConstants.VNMID, "VNMID"},
            {IndexHSXConstants.VNSML, "VNSML"},
            {IndexHSXConstants.VNXALL, "VNXALL"}
        };


        public static Dictionary<int, string> KeyIndexHnx = new Dictionary<int, string>
        {
            {0, IndexHNXConstants.HNX30},
            {2, IndexHNXConstants.HNXCon},
            {3, IndexHNXConstants.HNXFin},
            {4, IndexHNXConstants.HNXIndex},
            {5, IndexHNXConstants.HNXLCap},
            {6, IndexHNXConstants.HNXMan},
            {7, IndexHNXConstants.HNXMSCap},
            {8, IndexHNXConstants.UpCom}
        };

        public static Dictionary<int, string> KeyIndexHsx = new Dictionary<int, string>
        {
            {3, IndexHSXConstants.VNI},
            {0, IndexHSXConstants.VN100},
            {1, IndexHSXConstants.VN30},
            {2, IndexHSXConstants.VNALL},
            {4, IndexHSXConstants.VNMID},
            {5, IndexHSXConstants.VNSML},
            {6, IndexHSXConstants.VNXALL}
        };

        /// <summary>
        /// Resolves both numeric field keys and named field keys to one property name. With
        /// SubKeyIndexHsx and SubKeyIndexHnx, equal positions land on the same property: position 1
        /// is "TotalSharesAOM" or "7", and both give TotalQty.
        /// </summary>
        public static Dictionary<string, string> SubKeyIndex = new Dictionary<string, string>
        {
            {"5", "Change"},
            {"6", "ChangePercent"},
            {"3", "IndexValue"},
            {"7", "TotalQty"},
            {"14", "TotalValue"},
            {"x251", "CountInc"},
            {"x252", "CountEqual"},
            {"x253", "CountDown"},
            {"IndexValue", "IndexValue"},
            {"TotalSharesAOM", "TotalQty"},
            {"TotalValuesAOM", "TotalValue"},
            {"ChangePercent", "ChangePercent"},
            {"Change", "Change"},
            {"Up", "CountInc"},
            {"NoChange", "CountEqual"},
            {"Down", "CountDown"}
        };

        public static Dictionary<int, string> SubKeyIndexHsx = new Dictionary<int, string>
        {
            {0, "IndexValue"},
            {1, "TotalSharesAOM"},
            {2, "TotalValuesAOM"},
            {3, "ChangePercent"},
            {4, "Change"},
            {5, "Up"},
            {6, "NoChange"},
            {7, "Down"}
        };

        public static Dictionary<int, string> SubKeyIndexHnx = new Dictionary<int, string>
        {
            {0, "3"},
            {1, "7"},
            {2, "14"},
            {3, "6"},
            {4, "5"},
            {5, "x251"},
            {6, "x252"},
            {7, "x253"}
        };
    }
}
