// Stand-in for the Tekla Structures Open API (Tekla.Structures.Model.UI, and the namespaces
// Tekla.Structures.Catalogs and Tekla.Structures.Filtering that the project imports and calls
// nothing in): only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model.UI
{
    public class ModelObjectSelector
    {
        // The objects selected in the open model, in the model's order.
        public ModelObjectEnumerator GetSelectedObjects()
        {
            return new ModelObjectEnumerator(Model.Objects.Where(Model.Selected.Contains).ToList());
        }

        public bool Select(ArrayList ModelObjects)
        {
            Model.Selected = new HashSet<ModelObject>(ModelObjects.OfType<ModelObject>());
            return true;
        }
    }
}

namespace Tekla.Structures.Catalogs
{
    internal static class Namespace { }
}

namespace Tekla.Structures.Filtering
{
    internal static class Namespace { }
}
