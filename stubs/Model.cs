// Stand-in for the Tekla Structures Open API (Tekla.Structures.Model): a plain replacement holding
// only the members this project calls, so that it builds and runs without the host. The open model
// is a text file named by the environment variable TS_MODEL_FILE, one object a line:
//   kind id key=value ... [selected]
// kinds beam, polybeam, weld, booleanpart and assembly (a cast unit); values hold no spaces, points
// are x,y,z in millimetres, a polybeam's points are separated by ';', and objects are joined by id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Model
    {
        internal static List<ModelObject> Objects = new List<ModelObject>();
        internal static HashSet<ModelObject> Selected = new HashSet<ModelObject>();
        internal static int LastId;
        private readonly string Path = Environment.GetEnvironmentVariable("TS_MODEL_FILE");

        // Opens the model: reads the model file, or starts an empty model where there is none.
        public Model()
        {
            // Each new Model here discards the objects and selection held in memory and reloads
            // the file, so uncommitted changes are lost. Tekla's Model constructor only connects
            // to the running model and changes nothing in it.
            Objects.Clear();
            Selected.Clear();
            LastId = 0;
            if (Path == null || !File.Exists(Path))
            {
                return;
            }

            var byId = new Dictionary<string, ModelObject>();
            var fields = new Dictionary<ModelObject, Dictionary<string, string>>();
            foreach (string line in File.ReadAllLines(Path))
            {
                string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 2 || tokens[0].StartsWith("#"))
                {
                    continue;
                }

                var modelObject = (ModelObject)Activator.CreateInstance(Type.GetType("Tekla.Structures.Model." + tokens[0], true, true));
                modelObject.Id = int.Parse(tokens[1]);
                LastId = Math.Max(LastId, modelObject.Id);
                byId[tokens[1]] = modelObject;
                Objects.Add(modelObject);
                if (tokens.Contains("selected"))
                {
                    Selected.Add(modelObject);
                }

                fields[modelObject] = tokens.Skip(2).Where(t => t.Contains("=")).ToDictionary(t => t.Substring(0, t.IndexOf('=')), t => t.Substring(t.IndexOf('=') + 1));
            }

            foreach (ModelObject modelObject in Objects)
            {
                modelObject.Read(fields[modelObject], id => byId.TryGetValue(id, out ModelObject found) ? found : null);
            }
        }

        // Saves the model into the model file.
        public bool CommitChanges()
        {
            if (Path != null)
            {
                File.WriteAllLines(Path, Objects.Select(o => o.GetType().Name.ToLowerInvariant() + " " + o.Id + " " + o.Write() + (Selected.Contains(o) ? " selected" : "")));
            }

            // This always returns true, even when no file is named and nothing is written. Tekla's
            // CommitChanges reports whether the commit succeeded.
            return true;
        }
    }

    public abstract class ModelObject
    {
        internal int Id;

        internal abstract void Read(Dictionary<string, string> fields, Func<string, ModelObject> find);

        internal abstract string Write();

        public bool Insert()
        {
            // Insert always succeeds here and hands out the next id without checks, even to an
            // object already inserted. Tekla's Insert returns false when the object cannot be
            // inserted.
            Id = ++Model.LastId;
            Model.Objects.Add(this);
            return true;
        }

        public bool Delete()
        {
            Model.Selected.Remove(this);
            return Model.Objects.Remove(this);
        }

        internal static string Field(Dictionary<string, string> fields, string key)
        {
            return fields.TryGetValue(key, out string value) ? value : "";
        }

        internal static string Ref(ModelObject modelObject)
        {
            return modelObject == null ? "0" : modelObject.Id.ToString();
        }

        internal static Point ReadPoint(string text)
        {
            double[] c = text.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Point(c[0], c[1], c[2]);
        }

        internal static string WritePoint(Point point)
        {
            return string.Join(",", new[] { point.X, point.Y, point.Z }.Select(v => (Math.Round(v, 6) + 0.0).ToString(CultureInfo.InvariantCulture)));
        }
    }

    // Properties that parts only copy from one another have plain types and stay out of the file.
    public class NumberingSeries { }

    public class DeformingData { }

    public class Position { }

    public class Profile
    {
        public string ProfileString { get; set; } = "";
    }

    public class Material
    {
        public string MaterialString { get; set; } = "";
    }

    public abstract class Part : ModelObject
    {
        public enum CastUnitTypeEnum { PRECAST, CAST_IN_PLACE }

        public string Class { get; set; } = "";
        public string Name { get; set; } = "";
        public string Finish { get; set; } = "";
        public Profile Profile { get; set; } = new Profile();
        public Material Material { get; set; } = new Material();
        public NumberingSeries AssemblyNumber { get; set; } = new NumberingSeries();
        public NumberingSeries PartNumber { get; set; } = new NumberingSeries();
        public CastUnitTypeEnum CastUnitType { get; set; }
        public DeformingData DeformingData { get; set; } = new DeformingData();
        public Position Position { get; set; } = new Position();

        // The cast unit that holds this part, or a new one with this part as its main part.
        public Assembly GetAssembly()
        {
            return Model.Objects.OfType<Assembly>().FirstOrDefault(a => a.MainPart == this || a.Secondaries.Contains(this))
                ?? new Assembly { MainPart = this };
        }

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            Profile.ProfileString = Field(fields, "profile");
            Material.MaterialString = Field(fields, "material");
            Class = Field(fields, "class");
            Name = Field(fields, "name");
            Finish = Field(fields, "finish");
        }

        internal override string Write()
        {
            return "profile=" + Profile.ProfileString + " material=" + Material.MaterialString + " class=" + Class + " name=" + Name + " finish=" + Finish;
        }
    }

    public class Beam : Part
    {
        public Point StartPoint { get; set; } = new Point(0, 0, 0);
        public Point EndPoint { get; set; } = new Point(0, 0, 0);

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            base.Read(fields, find);
            StartPoint = ReadPoint(fields["start"]);
            EndPoint = ReadPoint(fields["end"]);
        }

        internal override string Write()
        {
            return "start=" + WritePoint(StartPoint) + " end=" + WritePoint(EndPoint) + " " + base.Write();
        }
    }

    public class Chamfer { }

    public class ContourPoint : Point
    {
        /// <summary>
        /// The chamfer argument is ignored here. Tekla's ContourPoint keeps it in its Chamfer
        /// property.
        /// </summary>
        public ContourPoint(Point Point, Chamfer Chamfer) : base(Point.X, Point.Y, Point.Z)
        {
        }
    }

    public class Contour
    {
        public ArrayList ContourPoints { get; set; } = new ArrayList();
    }

    public class PolyBeam : Part
    {
        public Contour Contour { get; set; } = new Contour();

        public bool AddContourPoint(ContourPoint Point)
        {
            Contour.ContourPoints.Add(Point);
            return true;
        }

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            base.Read(fields, find);
            foreach (string point in fields["points"].Split(';'))
            {
                AddContourPoint(new ContourPoint(ReadPoint(point), null));
            }
        }

        internal override string Write()
        {
            return "points=" + string.Join(";", Contour.ContourPoints.Cast<Point>().Select(WritePoint)) + " " + base.Write();
        }
    }

    public class Weld : ModelObject
    {
        public ModelObject MainObject { get; set; }
        public ModelObject SecondaryObject { get; set; }

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            MainObject = find(Field(fields, "main"));
            SecondaryObject = find(Field(fields, "secondary"));
        }

        internal override string Write()
        {
            return "main=" + Ref(MainObject) + " secondary=" + Ref(SecondaryObject);
        }
    }

    // A cast unit: its main part and the parts added to it.
    public class Assembly : ModelObject
    {
        internal Part MainPart;
        internal List<ModelObject> Secondaries = new List<ModelObject>();

        public bool Add(ModelObject Object)
        {
            Secondaries.Add(Object);
            return true;
        }

        public bool Modify()
        {
            return Id != 0 || Insert();
        }

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            MainPart = find(Field(fields, "main")) as Part;
            Secondaries = Field(fields, "parts").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(find).ToList();
        }

        internal override string Write()
        {
            return "main=" + Ref(MainPart) + " parts=" + string.Join(",", Secondaries.Select(Ref));
        }
    }

    public class BooleanPart : ModelObject
    {
        public enum BooleanTypeEnum { BOOLEAN_ADD }

        public BooleanTypeEnum Type { get; set; }
        public ModelObject Father { get; set; }
        internal Part OperativePart;

        public bool SetOperativePart(Part Part)
        {
            OperativePart = Part;
            return true;
        }

        internal override void Read(Dictionary<string, string> fields, Func<string, ModelObject> find)
        {
            Type = (BooleanTypeEnum)Enum.Parse(typeof(BooleanTypeEnum), fields["type"]);
            Father = find(Field(fields, "father"));
            OperativePart = find(Field(fields, "operative")) as Part;
        }

        internal override string Write()
        {
            return "type=" + Type + " father=" + Ref(Father) + " operative=" + Ref(OperativePart);
        }
    }

    public class ModelObjectEnumerator
    {
        private readonly IEnumerator<ModelObject> Objects;

        internal ModelObjectEnumerator(IEnumerable<ModelObject> objects)
        {
            Objects = objects.GetEnumerator();
        }

        public ModelObject Current
        {
            get { return Objects.Current; }
        }

        public bool MoveNext()
        {
            return Objects.MoveNext();
        }
    }
}
