/*
 * Holds one ClaimLevel per claim Id for the current user: Init seeds every claim at Nessuno, Load
 * overwrites or adds entries, SetUtenteSospeso downgrades them, and Get answers lookups, falling
 * back to Nessuno for any Id it does not hold.
 */
using TormeRa.ConfigModel;
using System.Collections.Generic;

namespace TormeRa.Authorization
{
    internal class AuthCache
    {
        private Dictionary<string, ClaimLevel> _claimLevelCache = new Dictionary<string, ClaimLevel>();

        public bool CacheLoaded { get; set; }

        public ClaimLevel Get(SuiteClaim claim)
        {
            if (_claimLevelCache.ContainsKey(claim.Id))
            {
                return _claimLevelCache[claim.Id];
            }
            return ClaimLevel.Nessuno;
        }

        public void Init(List<SuiteClaim> allClaims)
        {
            _claimLevelCache.Clear();
            foreach (var claim in allClaims)
            {
                // Add throws on a repeated Id, so claim Ids must be unique.
                _claimLevelCache.Add(claim.Id, ClaimLevel.Nessuno);
            }
        }

        public void Load(SuiteClaim claim, ClaimLevel level)
        {
            if (_claimLevelCache.ContainsKey(claim.Id))
            {
                _claimLevelCache[claim.Id] = level;
            }
            else
            {
                _claimLevelCache.Add(claim.Id, level);
            }
        }

        public void Reset()
        {
            _claimLevelCache = new Dictionary<string, ClaimLevel>();
            CacheLoaded = false;
        }

        public void SetUtenteSospeso()
        {
            // Keys are copied first so the loop does not enumerate the dictionary it writes to.
            var claimLevels = new List<string>(_claimLevelCache.Keys);
            foreach (var key in claimLevels)
            {
                // A level holding Lettura among other flags becomes exactly Lettura; a level
                // without Lettura is left unchanged.
                if (_claimLevelCache[key].HasFlag(ClaimLevel.Lettura))
                {
                    _claimLevelCache[key] = ClaimLevel.Lettura;
                }
            }
        }
    }
}
