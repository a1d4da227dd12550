/*
 * Base for XML list wrappers: each subclass exposes its typed members as EntityModel through
 * GetMembers, and ExtractMembers turns a parsed reply back into a typed list.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalneRia.Model.Base
{
    [System.Serializable]
    public abstract class EntityModelList : ComModel
    {
        public abstract List<EntityModel> GetMembers();

        protected List<EntityModel> ConvertMembers<T>(List<T> list) where T : EntityModel
        {
            return (list.Select(item => (EntityModel)item)).ToList();
        }

        /// <summary>
        /// GetAs throws when cm is not a list, such as a Retval; OfType&lt;T&gt; then keeps only
        /// members of type T and skips nulls.
        /// </summary>
        public static List<T> ExtractMembers<T>(ComModel cm) where T : EntityModel
        {
            EntityModelList el = cm.GetAs<EntityModelList>();
            if (el == null)
            {
                return new List<T>();
            }

            return el.GetMembers().OfType<T>().ToList();
        }
    }
}
