using Tekla.Structures.Model;

namespace cs_net_lib
{
    public static class Connection
    {
        //WELD inserts the weld with part1 as its main object and part2 as its secondary.
        //CAST_UNIT adds part2 to the cast unit of part1.
        public static bool ConnectPartToPart(Part part1, Part part2, Constants.ConnectionType type, Weld weld)
        {
            if (type == Constants.ConnectionType.WELD)
            {
                weld.MainObject = part1;
                weld.SecondaryObject = part2;
                return weld.Insert();
            }

            Assembly castUnit = part1.GetAssembly();
            castUnit.Add(part2);
            return castUnit.Modify();
        }
    }
}
