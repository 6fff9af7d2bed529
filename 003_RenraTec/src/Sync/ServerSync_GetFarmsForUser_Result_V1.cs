/*
 * Wraps a user's farm list, one class per farm version, with an error flag and message; each list
 * starts empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync {
    public class GetFarmsForUser2Result
    {
        public bool Errors;
        public string ErrorMessage = "";
        public List<RenraTec.Sync.GetFarmsForUser.Farm_V2> Farms = new List<RenraTec.Sync.GetFarmsForUser.Farm_V2>();
    }
    public class GetFarmsForUserResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public List<RenraTec.Sync.GetFarmsForUser.Farm_V1> Farms = new List<RenraTec.Sync.GetFarmsForUser.Farm_V1>();
    }
}
