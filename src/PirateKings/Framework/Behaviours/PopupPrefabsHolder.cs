/*
 * Maps popup names to their prefab data. In Awake, the inspector list is turned into a dictionary
 * keyed by PopupName, and GetPopupIntantiateData looks entries up in it. Lookups rely on Awake
 * having run, because the cache is null until then.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class PopupPrefabsHolder : MonoBehaviour
    {
        public void Awake()
        {
            // Until this runs, _popupNameToPrefabsCache is null, so calling GetPopupIntantiateData
            // earlier throws a NullReferenceException.
            _popupNameToPrefabsCache = CachePopupNamesToPrefabs();
        }

        private IDictionary<PopupNamesType, PopupNameTypeToPrefab> CachePopupNamesToPrefabs()
        {
            Dictionary<PopupNamesType, PopupNameTypeToPrefab> result =
                new Dictionary<PopupNamesType, PopupNameTypeToPrefab>();

            if (_popupNameToPrefabs != null)
            {
                foreach (PopupNameTypeToPrefab popupNameTypeToPrefab in _popupNameToPrefabs)
                {
                    // Dictionary.Add throws an ArgumentException if two list entries share the
                    // same PopupName, which stops the cache from being built. A null list produces
                    // an empty dictionary.
                    result.Add(popupNameTypeToPrefab.PopupName, popupNameTypeToPrefab);
                }
            }

            return result;
        }

        public PopupNameTypeToPrefab GetPopupIntantiateData(PopupNamesType popupName)
        {
            PopupNameTypeToPrefab result;

            // On a miss, TryGetValue leaves result at the default value of PopupNameTypeToPrefab.
            // That default is what the caller receives.
            _popupNameToPrefabsCache.TryGetValue(popupName, out result);

            return result;
        }

        [SerializeField] private List<PopupNameTypeToPrefab> _popupNameToPrefabs;

        private IDictionary<PopupNamesType, PopupNameTypeToPrefab> _popupNameToPrefabsCache;
    }
}
