/*
 * Declares the base for master data segments, which apply a typed modification asynchronously and
 * return a modification result.
 */
using Newtonsoft.Json;
using System.Dynamic;
using System.Threading.Tasks;

namespace Obtevia
{
    public abstract class MasterDataSegment<ModificationsType> where ModificationsType : IDataModification
    {
        public abstract Task<ModificationsType> ApplyModification(ModificationsType modificationsWithData);
    }



}
