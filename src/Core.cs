/*
 * Turns a chain of selected beams into one polybeam, or a row of joined pieces, whose contour
 * follows the segments end to end. GetSelectedObjects must run first, because it fills the
 * selection list that OrderBeamsAndCreatePolyBeam, DeleteOriginalBeams and PartAddOriginalBeams
 * all read. OrderBeamsAndCreatePolyBeam finds a loose end of the chain and walks from each beam to
 * its nearest remaining neighbour, collecting either joint points or beam midpoints. It adds the
 * two free ends, can reverse the list and drop in-line points, and passes the result to
 * CreatePolyBeams. CreatePolyBeams splits long point lists into pieces, inserts each piece as a
 * PolyBeam or Beam that copies the starting beam's attributes, and can weld the pieces together or
 * join them as a cast unit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;

using cs_net_lib;

namespace CS_Convert_Segments_Into_1_Polybeam
{
    /// <summary>
    /// Holds the user's options and the working lists for one conversion. The selection list and
    /// the result point list are filled in place and never cleared, so each instance serves one
    /// selection.
    /// </summary>
    public class Core
    {
        private Model Model;
        /// <summary>
        /// Beams taken from the model selection, in selection order. The ordering, deletion and
        /// boolean-add steps all read this list.
        /// </summary>
        private List<Beam> SelectedObjects;
        private List<Beam> HelpBeamList;
        private List<Beam> BeamsList;
        /// <summary>
        /// Final ordered contour points, with the start free end first, appended by
        /// OrderBeamsAndCreatePolyBeam. A local list of the same name inside that method holds only
        /// the interior points.
        /// </summary>
        private List<Point> BeamPoints;
        /// <summary>
        /// 0 makes the interior points the joints between neighbouring beams; any other value uses
        /// each beam's midpoint instead.
        /// </summary>
        private int PolybeamType;
        /// <summary>
        /// 1 reverses the final point list before the parts are created; other values keep it as
        /// built.
        /// </summary>
        private int SwapPoints;
        /// <summary>
        /// An empty class or name makes the new parts take the starting beam's value instead.
        /// </summary>
        private string PolybeamClass = "";
        private string PolybeamName = "";
        /// <summary>
        /// When true, points that lie on the straight line between their neighbours are removed
        /// before creation.
        /// </summary>
        private bool SimplifyBeam;
        /// <summary>
        /// 1 welds consecutive pieces, 2 joins them as a cast unit, and any other value leaves them
        /// unconnected.
        /// </summary>
        private int ConnectSegments;

        /// <summary>
        /// Only stores the options; nothing is read from the model until GetSelectedObjects runs. A
        /// nonzero SimplifyBeam switches simplification on, and CreationMethod becomes
        /// PolybeamType.
        /// </summary>
        public Core(Model model,
            int CreationMethod,
            int DeleteOriginalBeams,
            string PolybeamName, string PolybeamClass,
            int SwapPoints, int SimplifyBeam, int ConnectPolybeam)
        {
            Model = model;
            SelectedObjects = new List<Beam>();
            HelpBeamList = new List<Beam>();
            BeamsList = new List<Beam>();
            BeamPoints = new List<Point>();
            PolybeamType = CreationMethod;
            this.SwapPoints = SwapPoints;
            this.PolybeamName = PolybeamName;
            this.PolybeamClass = PolybeamClass;
            this.SimplifyBeam = SimplifyBeam != 0;
            this.ConnectSegments = ConnectPolybeam;
        }

        //check if the beams a and b have the same start and endpoints. If they do, they are the same beam.
        private bool CompareBeams(Beam a, Beam b)
        {
            // Orientation matters: only start-to-start and end-to-end are compared, so the same
            // beam drawn reversed does not count as equal. Zero distance is judged by Compare.EQ.
            if (Compare.EQ(Distance.PointToPoint(a.StartPoint, b.StartPoint), 0) &&
                Compare.EQ(Distance.PointToPoint(a.EndPoint, b.EndPoint), 0))
            {
                return true;
            }

            return false;
        }

        //create a point with the average position of the two given points.
        private Point GetMidPoint(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2);
        }

        //calculates a point along the closest point between the given beams.
        private Point GetClosestPoint(Beam a, Beam b)
        {
            // Of the four endpoint pairings, the one with the smallest gap decides which two
            // endpoints are averaged. For A (0,0,0)-(1000,0,0) and B (1000,0,0)-(1000,1000,0), the
            // distances are ss 1000, se 1414, es 0 and ee 1000, so the midpoint of A's end and B's
            // start, (1000,0,0), is returned.
            double ss = Distance.PointToPoint(a.StartPoint, b.StartPoint);
            double se = Distance.PointToPoint(a.StartPoint, b.EndPoint);
            double es = Distance.PointToPoint(a.EndPoint, b.StartPoint);
            double ee = Distance.PointToPoint(a.EndPoint, b.EndPoint);

            // The comparisons are strict, so ties fall through to later branches; if all four
            // distances are equal, the end-end pair is used.
            if (ss < se && ss < es && ss < ee)
            {
                return GetMidPoint(a.StartPoint, b.StartPoint);
            }
            else if (se < es && se < ee)
            {
                return GetMidPoint(a.StartPoint, b.EndPoint);
            }
            else if (es < ee)
            {
                return GetMidPoint(a.EndPoint, b.StartPoint);
            }

            return GetMidPoint(a.EndPoint, b.EndPoint);
        }

        //gather selected beams. If only one beam is selected an error message is displayed. Otherwise the selected beams are saved in a list.
        public bool GetSelectedObjects(CSLocalization csLocalization)
        {
            bool success = true;
            //Initialize a new UI Selector object
            ModelObjectSelector Selector = new ModelObjectSelector();
            //Get the objects selected in the model
            ModelObjectEnumerator modelObjectEnumerator = Selector.GetSelectedObjects();
            // Non-beam objects are skipped without notice. Beams are appended to the list, so a
            // second call adds them again.
            while (modelObjectEnumerator.MoveNext())
            {
                // Skip anything but beams
                Beam selectedObject = modelObjectEnumerator.Current as Beam;
                if (selectedObject == null)
                {
                    continue;
                }
                else
                {
                    SelectedObjects.Add(selectedObject);
                }

            }

            // Fewer than two beams leaves nothing to join. The message text comes from the
            // localization keys, and a false result tells the caller the selection cannot be used.
            if (SelectedObjects.Count == 0)
            {
                MessageBox.Show(csLocalization.GetText("NO_BEAM_SELECTED_ERROR"));
                success = false;
            }
            else if (SelectedObjects.Count == 1)
            {
                MessageBox.Show(csLocalization.GetText("ONLY_ONE_BEAM_SELECTED"));
                success = false;
            }

            return success;
        }

        //create polybeam from selected beam
        public void OrderBeamsAndCreatePolyBeam()
        {
            int a;
            int b;
            // Working copy that beams are removed from as they are chained, which leaves
            // SelectedObjects intact for deletion or boolean adding.
            List<Beam> SortedBeamsList = new List<Beam>();

            //sort beams so the first beam is the one with the largest distance between points to the nearest point of the other line. then connect the other beams to it.
            for (a = 0; a < SelectedObjects.Count; a++)
            {
                SortedBeamsList.Add(SelectedObjects[a]);
            }

            Beam b1 = null;
            Beam b2 = null;

            // Finding b1: for each beam, each of its two ends is measured to the nearest endpoint
            // of any other beam. The larger of those two gaps is the beam's score, and the highest
            // score marks a beam with a loose end, where a chain starts or stops.
            double Maximum = double.MinValue;
            int PositionOfLargestDelta = 0;
            //arrange points so the first is the one with the greatest distance from the rest of the beams
            for (a = 0; a < SortedBeamsList.Count; a++)
            {
                Beam Beam1 = SortedBeamsList[a];
                double MinDistanceStart = double.MaxValue;
                double MinDistanceEnd = double.MaxValue;
                for (b = 0; b < SortedBeamsList.Count; b++)
                {
                    if (a != b)
                    {
                        Beam Beam2 = SortedBeamsList[b];
                        double b1s = Distance.PointToPoint(Beam1.StartPoint, Beam2.StartPoint);
                        double b1e = Distance.PointToPoint(Beam1.StartPoint, Beam2.EndPoint);

                        double Beam1Closest = Math.Min(b1s, b1e);
                        if (Beam1Closest < MinDistanceStart)
                        {
                            MinDistanceStart = Beam1Closest;
                        }
                    }
                }

                for (b = 0; b < SortedBeamsList.Count; b++)
                {
                    if (a != b)
                    {
                        Beam Beam2 = SortedBeamsList[b];
                        double b1s = Distance.PointToPoint(Beam1.EndPoint, Beam2.StartPoint);
                        double b1e = Distance.PointToPoint(Beam1.EndPoint, Beam2.EndPoint);

                        double Beam1Closest = Math.Min(b1s, b1e);
                        if (Beam1Closest < MinDistanceEnd)
                        {
                            MinDistanceEnd = Beam1Closest;
                        }
                    }
                }

                // With A (0,0,0)-(1000,0,0) and B (1000,0,0)-(1000,1000,0), A scores max(0, 1000)
                // = 1000 and B scores max(1000, 0) = 1000. The strict comparison keeps the first,
                // so b1 is A.
                double TempMaximum = Math.Max(MinDistanceEnd, MinDistanceStart);
                if (TempMaximum > Maximum)
                {
                    Maximum = TempMaximum;
                    PositionOfLargestDelta = a;
                }
            }

            b1 = SortedBeamsList[PositionOfLargestDelta];

            // The same scoring runs again with b1 excluded as a candidate, though it still counts
            // as a neighbour, and finds b2, the beam with the next loosest end. With two beams, b2
            // is always the other one.
            Maximum = double.MinValue;
            int PositionOfLargestDelta_b2 = 0;
            for (a = 0; a < SortedBeamsList.Count; a++)
            {
                if (a != PositionOfLargestDelta)
                {
                    Beam Beam1 = SortedBeamsList[a];
                    double MinDistanceStart = double.MaxValue;
                    double MinDistanceEnd = double.MaxValue;
                    for (b = 0; b < SortedBeamsList.Count; b++)
                    {
                        if (a != b)
                        {
                            Beam Beam2 = SortedBeamsList[b];
                            double b1s = Distance.PointToPoint(Beam1.StartPoint, Beam2.StartPoint);
                            double b1e = Distance.PointToPoint(Beam1.StartPoint, Beam2.EndPoint);

                            double Beam1Closest = Math.Min(b1s, b1e);
                            if (Beam1Closest < MinDistanceStart)
                            {
                                MinDistanceStart = Beam1Closest;
                            }
                        }
                    }

                    for (b = 0; b < SortedBeamsList.Count; b++)
                    {
                        if (a != b)
                        {
                            Beam Beam2 = SortedBeamsList[b];
                            double b1s = Distance.PointToPoint(Beam1.EndPoint, Beam2.StartPoint);
                            double b1e = Distance.PointToPoint(Beam1.EndPoint, Beam2.EndPoint);

                            double Beam1Closest = Math.Min(b1s, b1e);
                            if (Beam1Closest < MinDistanceEnd)
                            {
                                MinDistanceEnd = Beam1Closest;
                            }
                        }
                    }

                    double TempMaximum = Math.Max(MinDistanceEnd, MinDistanceStart);
                    if (TempMaximum > Maximum)
                    {
                        Maximum = TempMaximum;
                        PositionOfLargestDelta_b2 = a;
                    }
                }
            }

            b2 = SortedBeamsList[PositionOfLargestDelta_b2];

            // Only the start points of b1 and b2 are tested now: the gap from each start point to
            // the nearest endpoint of any other beam.
            double ClosestDistMax = double.MaxValue;
            int ClosestPosMax = 0;
            for (b = 0; b < SortedBeamsList.Count; b++)
            {
                if (b1 != SortedBeamsList[b])
                {
                    Beam Helper = SortedBeamsList[b];

                    double PointOneStart = Distance.PointToPoint(b1.StartPoint, Helper.StartPoint);
                    double PointOneEnd = Distance.PointToPoint(b1.StartPoint, Helper.EndPoint);
                    if (Math.Min(PointOneStart, PointOneEnd) < ClosestDistMax)
                    {
                        ClosestDistMax = Math.Min(PointOneStart, PointOneEnd);
                        ClosestPosMax = b;
                    }
                }
            }

            // Recomputes, for the chosen neighbour, the same minimum already held in
            // ClosestDistMax.
            double DistanceOnePointOne = Math.Min(Distance.PointToPoint(b1.StartPoint, SortedBeamsList[ClosestPosMax].StartPoint),
                Distance.PointToPoint(b1.StartPoint, SortedBeamsList[ClosestPosMax].EndPoint));

            ClosestDistMax = double.MaxValue;
            ClosestPosMax = 0;
            for (b = 0; b < SortedBeamsList.Count; b++)
            {
                if (b2 != SortedBeamsList[b])
                {
                    Beam Helper = SortedBeamsList[b];

                    double PointOneStart = Distance.PointToPoint(b2.StartPoint, Helper.StartPoint);
                    double PointOneEnd = Distance.PointToPoint(b2.StartPoint, Helper.EndPoint);
                    if (Math.Min(PointOneStart, PointOneEnd) < ClosestDistMax)
                    {
                        ClosestDistMax = Math.Min(PointOneStart, PointOneEnd);
                        ClosestPosMax = b;
                    }
                }
            }

            double DistanceTwoPointOne = Math.Min(Distance.PointToPoint(b2.StartPoint, SortedBeamsList[ClosestPosMax].StartPoint),
                Distance.PointToPoint(b2.StartPoint, SortedBeamsList[ClosestPosMax].EndPoint));

            Beam StartingBeam = null;

            // The beam whose start point stands farther from the rest begins the walk, and a tie
            // picks b2. In the example, A's start is 1000 from B while B's start touches A, so A
            // starts.
            if (DistanceOnePointOne > DistanceTwoPointOne)
            {
                StartingBeam = b1;
            }
            else
            {
                StartingBeam = b2;
            }

            // Removing the starting beam leaves only the beams still to be chained.
            SortedBeamsList.Remove(StartingBeam);

            if (StartingBeam != null)
            {
                Beam CurrentBeam = StartingBeam;
                // Local list of interior points only; the free ends go into the field list of the
                // same name at the last step.
                List<Point> BeamPoints = new List<Point>();
                //loop through available beams and save contour points in a list. when the beams are connected add two list of contour points to the main list
                while (SortedBeamsList.Count > 0)
                {
                    // Greedy step: the next beam is the remaining one whose start or end lies
                    // nearest to either end of CurrentBeam, and Min keeps that gap.
                    double Min = double.MaxValue;
                    int MinPos = 0;

                    for (a = 0; a < SortedBeamsList.Count; a++)
                    {
                        double CurrentBeamStartPointMin = Math.Min(Distance.PointToPoint(CurrentBeam.StartPoint, SortedBeamsList[a].StartPoint),
                            Distance.PointToPoint(CurrentBeam.StartPoint, SortedBeamsList[a].EndPoint));

                        double CurrentBeamEndPointMin = Math.Min(Distance.PointToPoint(CurrentBeam.EndPoint, SortedBeamsList[a].StartPoint),
                            Distance.PointToPoint(CurrentBeam.EndPoint, SortedBeamsList[a].EndPoint));

                        if (CurrentBeamStartPointMin < Min)
                        {
                            Min = CurrentBeamStartPointMin;
                            MinPos = a;
                        }

                        if (CurrentBeamEndPointMin < Min)
                        {
                            Min = CurrentBeamEndPointMin;
                            MinPos = a;
                        }
                    }

                    // Joint mode: the infinite lines through both beams are intersected. A
                    // zero-length result means the lines meet, and the meeting point is used if it
                    // lies within twice the endpoint gap of an end of CurrentBeam, which rejects
                    // meeting points far from the beams.
                    if (PolybeamType == 0)
                    {
                        LineSegment line = Intersection.LineToLine(new Tekla.Structures.Geometry3d.Line(CurrentBeam.StartPoint, CurrentBeam.EndPoint), new Tekla.Structures.Geometry3d.Line(SortedBeamsList[MinPos].StartPoint, SortedBeamsList[MinPos].EndPoint));

                        Point SharedPoint = null;

                        bool Successful = false;

                        if (line != null)
                        {

                            if (Compare.EQ(Distance.PointToPoint(line.Point1, line.Point2), 0))
                            {
                                // When the beams touch exactly, Min is 0 and the strict test
                                // cannot pass, so the joint comes from GetClosestPoint instead. In
                                // the example that still gives (1000,0,0).
                                double MinDelta = Min * 2;
                                if (Math.Min(Distance.PointToPoint(line.Point1, CurrentBeam.StartPoint), Distance.PointToPoint(line.Point1, CurrentBeam.EndPoint)) < MinDelta)
                                {
                                    SharedPoint = line.Point1;
                                    Successful = true;
                                }
                            }
                        }

                        // No intersection, skew lines or a distant meeting point all fall back to
                        // the midpoint of the nearest endpoint pair.
                        if (Successful == false)
                        {
                            SharedPoint = GetClosestPoint(CurrentBeam, SortedBeamsList[MinPos]);
                        }

                        BeamPoints.Add(SharedPoint);
                    }
                    else
                    {
                        // Midpoint mode: each beam contributes its own midpoint. The last beam's
                        // midpoint is added once, when it is the only beam left.
                        BeamPoints.Add(GetMidPoint(CurrentBeam.StartPoint, CurrentBeam.EndPoint));

                        if (SortedBeamsList.Count == 1)
                        {
                            BeamPoints.Add(GetMidPoint(SortedBeamsList[MinPos].StartPoint, SortedBeamsList[MinPos].EndPoint));
                        }
                    }


                    // Last beam reached: the free ends are chosen and the field list is built as
                    // start free end, then the interior points, then the end free end.
                    if (SortedBeamsList.Count == 1)
                    {
                        // The reference for the starting beam is the first interior point. That is
                        // the first joint, or in midpoint mode index 1, the second beam's
                        // midpoint, since index 0 is the starting beam's own midpoint.
                        int StartPointPosition = 0;
                        if (PolybeamType == 1)
                        {
                            StartPointPosition = 1;
                        }

                        // The end of the starting beam farther from the reference is its loose
                        // end. In the example, A's start is 1000 from (1000,0,0) and its end is 0
                        // away, so A.StartPoint is added.
                        if (Distance.PointToPoint(StartingBeam.StartPoint, BeamPoints[StartPointPosition]) < Distance.PointToPoint(StartingBeam.EndPoint, BeamPoints[StartPointPosition]))
                        {
                            this.BeamPoints.Add(StartingBeam.EndPoint);
                        }
                        else
                        {
                            this.BeamPoints.Add(StartingBeam.StartPoint);
                        }

                        for (a = 0; a < BeamPoints.Count; a++)
                        {
                            this.BeamPoints.Add(BeamPoints[a]);
                        }

                        // For the last beam the reference is the last joint, or in midpoint mode
                        // the previous beam's midpoint, because the last entry is the last beam's
                        // own midpoint.
                        StartPointPosition = this.BeamPoints.Count - 1;
                        if (PolybeamType == 1)
                        {
                            StartPointPosition = this.BeamPoints.Count - 2;
                        }

                        // The only remaining beam sits at index 0. Its end farther from the
                        // reference is added; in the example that is (1000,1000,0), giving
                        // (0,0,0), (1000,0,0), (1000,1000,0).
                        if (Distance.PointToPoint(SortedBeamsList[0].StartPoint, this.BeamPoints[StartPointPosition]) < Distance.PointToPoint(SortedBeamsList[0].EndPoint, this.BeamPoints[StartPointPosition]))
                        {
                            this.BeamPoints.Add(SortedBeamsList[0].EndPoint);
                            break;
                        }
                        else
                        {
                            this.BeamPoints.Add(SortedBeamsList[0].StartPoint);
                            break;
                        }
                    }

                    // The chosen neighbour becomes the beam to extend from, so the next pass looks
                    // for the nearest beam around it.
                    CurrentBeam = SortedBeamsList[MinPos];
                    SortedBeamsList.RemoveAt(MinPos);
                }

                // Reversal happens after the free ends are placed, so the result simply runs from
                // the other end of the chain.
                if (SwapPoints == 1) ///Swap points around
                {
                    this.BeamPoints.Reverse();
                }

                //if true ignore in-line points
                if (SimplifyBeam)
                {
                    // Simplification works on the final list, free ends included, and changes it
                    // in place.
                    SimplifyDistance(this.BeamPoints);
                }

                // The starting beam supplies the profile, material and other copied attributes of
                // every new part.
                this.CreatePolyBeams(StartingBeam, this.BeamPoints);
            }
        }

        //check if point 'c' is between points 'a' and 'd'.
        private bool CheckIfPointIsBetween(Point a, Point c, Point d)
        {
            // c lies on segment a–d when the path through c is no longer than the straight path,
            // because any point off the segment makes a1 larger. For (0,0,0), (500,0,0),
            // (1000,0,0), 500 + 500 = 1000. Equality is judged by Compare.EQ.
            double a1 = Distance.PointToPoint(a, c) + Distance.PointToPoint(c, d);

            double a2 = Distance.PointToPoint(a, d);

            if (Compare.EQ(a1, a2))
            {
                return true;
            }

            return false;
        }

        //remove points on the same line. Needed if a small polybeam is connected to a larger polybeam which share a portion of a beam.
        private void SimplifyDistance(List<Point> list)
        {
            // A sliding window tests each triple of points. After a removal the counter is held
            // back, so the same first point is checked against the new next pair. Example:
            // (0,0),(500,0),(1000,0),(1000,500) loses (500,0) and then keeps (1000,0) as a corner.
            // Lists of fewer than three points stay unchanged.
            int counter = 0;
            while (counter < list.Count - 2)
            {
                bool PointIsBetween = CheckIfPointIsBetween(list[counter], list[counter + 1], list[counter + 2]);

                if (PointIsBetween)
                {
                    list.RemoveAt(counter + 1);
                    counter--;
                }
                counter++;
            }
        }

        //create beam from list of points.
        private Beam CreateBeam(Beam OriginalJoistBeam, List<Point> list)
        {
            // Used for a piece of exactly two points; only list[0] and list[1] become the beam's
            // ends.
            Beam NewBeam = new Beam();

            // An empty class or name falls back to the original beam's value, while the remaining
            // attributes are always copied from it.
            if (PolybeamClass.Length == 0)
            {

                NewBeam.Class = OriginalJoistBeam.Class;
            }
            else
            {
                NewBeam.Class = PolybeamClass;
            }

            if (PolybeamName.Length == 0)
            {
                NewBeam.Name = OriginalJoistBeam.Name;
            }
            else
            {
                NewBeam.Name = PolybeamName;
            }

            NewBeam.AssemblyNumber = OriginalJoistBeam.AssemblyNumber;
            NewBeam.CastUnitType = OriginalJoistBeam.CastUnitType;
            NewBeam.DeformingData = OriginalJoistBeam.DeformingData;
            NewBeam.Finish = OriginalJoistBeam.Finish;
            NewBeam.Material = OriginalJoistBeam.Material;
            NewBeam.PartNumber = OriginalJoistBeam.PartNumber;
            NewBeam.Position = OriginalJoistBeam.Position;
            NewBeam.Profile = OriginalJoistBeam.Profile;

            NewBeam.StartPoint = list[0];
            NewBeam.EndPoint = list[1];
            // Insert adds the beam to the model, and the object is returned so it can be connected
            // to its neighbours.
            NewBeam.Insert();

            return NewBeam;
        }

        //create polybeam from the list of points.
        private PolyBeam CreatePolyBeam(Beam OriginalJoistBeam, List<Point> list)
        {
            //Create poly beam
            PolyBeam polyBeam1 = new PolyBeam();
            if (this.PolybeamClass.Length == 0)
            {

                polyBeam1.Class = OriginalJoistBeam.Class;
            }
            else
            {
                polyBeam1.Class = this.PolybeamClass;
            }
            if (this.PolybeamName.Length == 0)
            {
                polyBeam1.Name = OriginalJoistBeam.Name;
            }
            else
            {
                polyBeam1.Name = this.PolybeamName;
            }
            polyBeam1.AssemblyNumber = OriginalJoistBeam.AssemblyNumber;
            polyBeam1.CastUnitType = OriginalJoistBeam.CastUnitType;
            polyBeam1.DeformingData = OriginalJoistBeam.DeformingData;
            polyBeam1.Finish = OriginalJoistBeam.Finish;
            polyBeam1.Material = OriginalJoistBeam.Material;
            polyBeam1.PartNumber = OriginalJoistBeam.PartNumber;
            polyBeam1.Position = OriginalJoistBeam.Position;
            polyBeam1.Profile = OriginalJoistBeam.Profile;

            //Add contour points
            int i = 0;
            // Each point becomes a plain contour point with no chamfer, in list order, so the
            // point order sets the polybeam's direction.
            while (i < list.Count)
            {
                polyBeam1.AddContourPoint(new Tekla.Structures.Model.ContourPoint(list[i], null));
                i++;
            }

            polyBeam1.Insert();
            return polyBeam1;
        }

        //if more than 98 points create multiple polybeams or beams depending on the number of points.
        //if multiple polybeams are created then connect the polybeams if the option was selected.
        public void CreatePolyBeams(Beam beam, List<Point> points)
        {
            //tekla polybeams have a point limit of 100 points.
            List<Part> BeamsAndPolybeams = new List<Part>();
            // Each inner list becomes one part, and parts are created in list order.
            List<List<Point>> FinalList = new List<List<Point>>();
            List<Point> Holder = new List<Point>();
            // Pieces close at indices 98, 196 and so on, and the closing point is repeated as the
            // first point of the next piece so neighbouring pieces share a joint. For example, 200
            // points give pieces 0–98 (99 points), 98–196 (99 points) and 196–199 (4 points). A last
            // piece that holds only the shared point, as with 99 points, is dropped.
            for (int i = 0; i < points.Count; i++)
            {
                Holder.Add(points[i]);

                if (i % 98 == 0 && i != 0)
                {
                    FinalList.Add(new List<Point>(Holder));
                    Holder.Clear();
                    Holder.Add(points[i]);
                }
            }

            if (Holder.Count > 1)
            {
                FinalList.Add(new List<Point>(Holder));
            }

            for (int g = 0; g < FinalList.Count; g++)
            {
                Part tempPart = null;

                // Three or more points make a polybeam and exactly two make a straight beam. The
                // splitting above gives every kept piece at least two points.
                if (FinalList[g].Count > 2)
                {
                    tempPart = CreatePolyBeam(beam, FinalList[g]);
                }
                else if (FinalList[g].Count == 2)
                {
                    tempPart = CreateBeam(beam, FinalList[g]);
                }

                BeamsAndPolybeams.Add(tempPart);
            }

            //if more than one polybeam or beam is created connect the polybeams.
            if (BeamsAndPolybeams.Count > 1)
            {
                // Only neighbours in creation order are joined, piece 0 to 1, 1 to 2 and so on, so
                // n pieces get n−1 joins.
                for (int g = 0; g < BeamsAndPolybeams.Count - 1; g++)
                {
                    if (this.ConnectSegments == 1)
                    {
                        // A Weld with its default settings is passed for each join.
                        Weld weld = new Weld();
                        Connection.ConnectPartToPart(BeamsAndPolybeams[g], BeamsAndPolybeams[g + 1], Constants.ConnectionType.WELD, weld);
                    }
                    else if (this.ConnectSegments == 2)
                    {
                        Connection.ConnectPartToPart(BeamsAndPolybeams[g], BeamsAndPolybeams[g + 1], Constants.ConnectionType.CAST_UNIT, null);
                    }
                }
            }
        }

        //delete the original beams.
        public void DeleteOriginalBeams()
        {
            // Removes from the model every beam gathered by GetSelectedObjects, including the
            // starting beam whose attributes the new parts copied.
            for (int i = 0; i < SelectedObjects.Count; i++)
            {
                SelectedObjects[i].Delete();
            }
        }

        //take the middle beam of the selection as father and add all other beams to it as operative parts.
        public void PartAddOriginalBeams()
        {
            // Integer division picks the father: index 2 with 5 beams, and also index 2 with 4
            // beams.
            int number = SelectedObjects.Count / 2;
            for (int a = 0; a < SelectedObjects.Count; a++)
            {
                if (a != number)
                {
                    // Each beam other than the father gets class "plate_test" set on its object
                    // and is then added to the father through a BOOLEAN_ADD boolean part.
                    SelectedObjects[a].Class = "plate_test";
                    BooleanPart booleanPart = new Tekla.Structures.Model.BooleanPart
                    {
                        Type = Tekla.Structures.Model.BooleanPart.BooleanTypeEnum.BOOLEAN_ADD
                    };

                    booleanPart.Father = SelectedObjects[number];
                    booleanPart.SetOperativePart(SelectedObjects[a]);

                    // Insert adds the boolean part to the model, one for each beam that is not the
                    // father.
                    booleanPart.Insert();
                }
            }
        }
    }
}
