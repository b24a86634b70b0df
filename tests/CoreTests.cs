/*
 * Runs Core, and once the main window, against the file-backed model using xUnit. Each test starts
 * from an empty model tied to its own temp file, inserts and selects beam segments, and converts
 * them. It then commits and reads back lines of one kind from the saved file to check points,
 * copied properties, pieces and joins. Ids come from insertion order, so the expected lines depend
 * on the order in which each test creates objects.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Xunit;

using CS_Convert_Segments_Into_1_Polybeam;
using cs_net_lib;

// The stand-in keeps one open model a process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    /// <summary>
    /// GetTempFileName creates the file. It is deleted again below so that the first Model finds no
    /// file and starts empty.
    /// </summary>
    private readonly string ModelFile = Path.GetTempFileName();
    private Model Model;

    public CoreTests()
    {
        File.Delete(ModelFile);
        // Each Model reads this variable when it is constructed, so it must be set before the
        // Model on the next line.
        System.Environment.SetEnvironmentVariable("TS_MODEL_FILE", ModelFile);
        Model = new Model();
    }

    private static Beam Segment(double x1, double y1, double x2, double y2)
    {
        // These class, name, profile and material values are the ones the conversion tests expect
        // the polybeam to copy.
        Beam beam = new Beam { StartPoint = new Point(x1, y1, 0), EndPoint = new Point(x2, y2, 0), Class = "3", Name = "BEAM" };
        beam.Profile.ProfileString = "HEA200";
        beam.Material.MaterialString = "S235JR";
        // Insert assigns ids 1, 2, 3 … in call order, and the weld, assembly and booleanpart lines
        // the tests expect refer to these ids.
        beam.Insert();
        return beam;
    }

    private static void Select(params ModelObject[] objects)
    {
        // Select replaces the whole selection instead of adding to it.
        new ModelObjectSelector().Select(new ArrayList(objects));
    }

    // The model file's lines of one kind of object.
    private string[] Saved(string kind)
    {
        // This commits first so that objects inserted or deleted in memory appear in the file
        // being read.
        Model.CommitChanges();
        return File.ReadAllLines(ModelFile).Where(l => l.StartsWith(kind + " ")).ToArray();
    }

    private static string Field(string line, string key)
    {
        // Single throws when the key is missing or appears twice, so a malformed line fails the
        // test.
        return line.Split(' ').Single(t => t.StartsWith(key + "=")).Substring(key.Length + 1);
    }

    private Core Convert(int creationMethod, int swapPoints, int simplify, string name = "", string partClass = "")
    {
        // Delete and connect stay 0 here, and tests that need deletion call DeleteOriginalBeams
        // themselves.
        Core core = new Core(Model, creationMethod, 0, name, partClass, swapPoints, simplify, 0);
        Assert.True(core.GetSelectedObjects(new CSLocalization()));
        core.OrderBeamsAndCreatePolyBeam();
        return core;
    }

    // A U of three segments with 10 mm gaps at the joints, inserted out of order, all selected.
    private void SelectU()
    {
        // The ids are 1 for the right leg, 2 for the left leg, and 3 for the bottom at y = -10.
        Select(Segment(1010, 0, 1010, 990), Segment(0, 1000, 0, 0), Segment(0, -10, 1000, -10));
    }

    [Fact]
    public void MainWindowReplacesSelectedSegmentsWithOnePolybeam()
    {
        Segment(0, 5000, 6000, 5000);
        SelectU();
        // Saving hands the model to the window, which opens it again.
        string otherLine = Saved("beam").First();
        using (MainForm form = new MainForm())
        {
            // The button must be shown before PerformClick will raise Click.
            form.Show();
            form.DeleteOriginalBeams.Checked = true;
            form.Create.PerformClick();
        }

        Model = new Model(); // what the window saved
        // Only the unselected beam survives, so all three source segments were deleted.
        Assert.Equal(new[] { otherLine }, Saved("beam"));
        Assert.Single(Saved("polybeam"));
    }

    [Theory]
    [InlineData("", "", "BEAM", "3")]
    [InlineData("RAIL", "7", "RAIL", "7")]
    public void IntersectionModeJoinsAtLineIntersectionsAndCopiesTheStartingBeam(string name, string partClass, string savedName, string savedClass)
    {
        SelectU();
        Convert(0, 0, 0, name, partClass);
        string polybeam = Saved("polybeam").Single();
        // Inner points are where the extended segment lines cross. For example, x = 0 and y = -10
        // give 0,-10 although neither segment reaches it. The ends are the free endpoints 0,1000
        // and 1010,990.
        Assert.Equal("0,1000,0;0,-10,0;1010,-10,0;1010,990,0", Field(polybeam, "points"));
        Assert.Equal(new[] { "HEA200", "S235JR", savedClass, savedName },
            new[] { Field(polybeam, "profile"), Field(polybeam, "material"), Field(polybeam, "class"), Field(polybeam, "name") });
    }

    [Fact]
    public void MidpointModeJoinsAtTheSegmentsMidpoints()
    {
        SelectU();
        Convert(1, 0, 0);
        // Traced midpoints: the left leg gives 0,500, the bottom gives 500,-10 and the right leg
        // gives 1010,495. The free ends 0,1000 and 1010,990 bound the chain.
        Assert.Equal("0,1000,0;0,500,0;500,-10,0;1010,495,0;1010,990,0", Field(Saved("polybeam").Single(), "points"));
    }

    [Fact]
    public void SwapReversesAndSimplifyDropsInLinePoints()
    {
        Select(Segment(0, 0, 2970, 990), Segment(3000, 1000, 5970, 1990), Segment(6000, 2010, 6000, 4000));
        Convert(0, 1, 1);
        // The first two segments lie on one line, y = x/3, so any point joining them is in line
        // and is dropped by simplify. x = 6000 meets that line at 6000,2000. Swap makes the list
        // run from 6000,4000 back to 0,0.
        Assert.Equal("6000,4000,0;6000,2000,0;0,0,0", Field(Saved("polybeam").Single(), "points"));
    }

    [Fact]
    public void StraightChainSimplifiedToTwoPointsBecomesABeam()
    {
        Select(Segment(0, 0, 990, 0), Segment(1000, 0, 1990, 0), Segment(2000, 0, 3000, 0));
        // After deletion, the only beam left in the file is the new one.
        Convert(0, 0, 1).DeleteOriginalBeams();
        string beam = Saved("beam").Single();
        Assert.Equal("0,0,0", Field(beam, "start"));
        Assert.Equal("3000,0,0", Field(beam, "end"));
        // Simplifying leaves just the ends 0,0 and 3000,0, so the result is saved as a beam and no
        // polybeam is saved.
        Assert.Empty(Saved("polybeam"));
    }

    [Theory]
    [InlineData(0, 200, new[] { 99, 99, 4 }, new string[0])]
    [InlineData(1, 200, new[] { 99, 99, 4 }, new[] { "weld 5 main=2 secondary=3", "weld 6 main=3 secondary=4" })]
    [InlineData(2, 200, new[] { 99, 99, 4 }, new[] { "assembly 5 main=2 parts=3,4" })]
    [InlineData(1, 99, new[] { 99 }, new string[0])]
    public void LongOutlinesAreSplitIntoConnectedPieces(int connect, int count, int[] lengths, string[] joins)
    {
        Beam start = Segment(0, 0, 100, 0);
        // The 200 points zigzag between y = 0 and y = 100, so no point is in line. The data
        // expects pieces of at most 99 points: 99 + 99 + 4 = 202, which is 200 plus the two points
        // shared at the joints.
        new Core(Model, 0, 0, "", "", 0, 0, connect).CreatePolyBeams(start,
            Enumerable.Range(0, count).Select(i => new Point(i * 100, i % 2 * 100, 0)).ToList());
        string[][] pieces = Saved("polybeam").Select(l => Field(l, "points").Split(';')).ToArray();
        Assert.Equal(lengths, pieces.Select(p => p.Length));
        // Each piece begins at the point where the previous piece ends.
        Assert.Equal(pieces.Skip(1).Select(p => p.First()), pieces.Select(p => p.Last()).Take(pieces.Length - 1));
        // The start beam is id 1 and the pieces are 2, 3 and 4, so the welds are 5 and 6 with the
        // earlier piece as main. A single piece gets no weld.
        Assert.Equal(joins, Saved("weld").Concat(Saved("assembly")));
    }

    [Fact]
    public void OneBeamBesideANonBeamIsRefusedAndNothingIsMade()
    {
        PolyBeam polybeam = new PolyBeam();
        polybeam.AddContourPoint(new ContourPoint(new Point(0, 0, 0), null));
        polybeam.Insert();
        Select(polybeam, Segment(0, 0, 1000, 0));
        // The timer closes every open form every 100 ms, so a form opened during the refused call
        // cannot block the test.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
        timer.Start();
        Assert.False(new Core(Model, 0, 0, "", "", 0, 0, 0).GetSelectedObjects(new CSLocalization()));
        timer.Stop();
        // Nothing was inserted or deleted: the model still holds just the one polybeam and one
        // beam.
        Assert.Single(Saved("polybeam"));
        Assert.Single(Saved("beam"));
    }

    [Fact]
    public void PartAddMakesTheMiddleBeamTheFatherOfTheOthers()
    {
        Select(Segment(0, 0, 1000, 0), Segment(1000, 0, 2000, 0), Segment(2000, 0, 3000, 0));
        Core core = new Core(Model, 0, 0, "", "", 0, 0, 0);
        core.GetSelectedObjects(new CSLocalization());
        core.PartAddOriginalBeams();
        // Beams get ids 1–3, so the middle beam (id 2) is the father and the boolean parts take
        // ids 4 and 5.
        Assert.Equal(new[] { "booleanpart 4 type=BOOLEAN_ADD father=2 operative=1", "booleanpart 5 type=BOOLEAN_ADD father=2 operative=3" },
            Saved("booleanpart"));
    }
}
