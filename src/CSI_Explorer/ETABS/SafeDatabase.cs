/*
 * Reads a SAFE model from raw file bytes: it finds a gzip stream, inflates it, and scans the
 * inflated block for marker strings to build grid points, joints, line objects and area objects in
 * memory. The constructor runs the whole parse, so the lists are filled before any other member is
 * called. Draw3D turns frames into coloured lines and areas into filled meshes once, and caches
 * them in the base lists. CalcLength measures the bounding box of those entities.
 * CalcSimilarColumn scores how closely the plan positions of vertical lines match those of another
 * SAFE model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using devDept.Eyeshot.Entities;

namespace CSI_Explorer.ETABS
    {
    public class SafeDatabase: CsiDatabase
        {        
        /// <summary>
        /// Gets three entries per grid-line record, stored in reverse reading order; its count
        /// minus one becomes storyCount.
        /// </summary>
        internal  List<LabeledPoint> labeledPoints = new();
        /// <summary>
        /// Holds joints in reading order; line and area records refer to them by 1-based position,
        /// so index n is nodes[n - 1].
        /// </summary>
        internal  List<Joint2> nodes = new();
        /// <summary>
        /// Holds line objects: the kind is inside when both end joints share x and y, otherwise
        /// unknown, and the third point index is always zero here.
        /// </summary>
        internal  List<Frame> frames = new();        
        /// <summary>
        /// Holds area objects as 1-based joint indices, each paired with zero, marked Wall when
        /// their joints lie at more than one z and Plate otherwise.
        /// </summary>
        internal  List<AreaDefinition> shells = new();
        internal  List<Joint> joints = new();
        internal  List<AreaObject> panels = new();

        (double, double) [] columnPositions;

        public SafeDatabase(byte[] bytes) : base( "SAFE")
            {
            ParseModel(bytes);
            }        
        internal void ParseModel(byte[] dataBytes)
            {
            int iIndx;
            byte[] data;
            int i;
            int m;
            double un;
            double dyn;
            long pt = 0;
            long offset;
            // Each pass searches for a gzip start from pt, and the first result also fixes
            // versions. Parsing stops when no start is found or the leading version number is 9 or
            // below. A failure outside the per-record guards, such as a block that does not
            // inflate, retries further on; a pass that completes ends the loop.
            while (true)
                {

                var res = FindGzipStartInStream(pt, dataBytes, true);
                offset = res.Item2;
                if (versions == null || versions.Length == 0)
                    versions = res.Item1;

                if (offset < 0 || int.Parse(versions[0]) <= 9)
                    break;
                
                try
                    {
                    using (MemoryStream ms = new MemoryStream(dataBytes))
                        {
                        ms.Seek(offset, SeekOrigin.Begin);
                        using (GZipStream gz = new GZipStream(ms, CompressionMode.Decompress))
                            {
                            using (var ins = new MemoryStream())
                                {
                                gz.CopyTo(ins);
                                data = ins.ToArray();

                                iIndx = 0;
                                un = 1;

                                // The unit code is an Int32 at byte 51 of the inflated data, and
                                // un scales every length read below. With code 2, a stored
                                // coordinate of 10 becomes 304.8; codes not listed keep un = 1.
                                int unit_code = BitConverter.ToInt32(data, 51);
                                dyn = 980.665;
                                switch (unit_code)
                                    {
                                    //us
                                    case 01: un = 2.54; break;
                                    case 03: un = 2.54; break;
                                    case 02: un = 30.48; break;
                                    case 04: un = 30.48; break;

                                    //Metric SI
                                    case 05: un = 0.1; break;
                                    case 07: un = 0.1; break;
                                    case 09: un = 0.1; break;

                                    //Metric MKS
                                    case 11: un = 0.1; break;
                                    case 13: un = 1; break;
                                    case 14: un = 1; break;
                                    case 15: un = 1; break;
                                    case 16: un = 1; break;


                                    case 06: un = 100; break;
                                    case 08: un = 100; break;

                                    case 10: un = 100; break;
                                    case 12: un = 100; break;


                                    }
                                // dyn starts at 980.665 and becomes 100 or 100000 divided by it
                                // for the listed codes; all other codes keep the start value.
                                switch (unit_code)
                                    {

                                    case 09: dyn = 100 / dyn; break;
                                    case 10: dyn = 100 / dyn; break;
                                    case 15: dyn = 100 / dyn; break;

                                    case 05: dyn = 100000 / dyn; break;
                                    case 06: dyn = 100000 / dyn; break;
                                    case 13: dyn = 100000 / dyn; break;

                                    case 01: break;
                                    case 02: break;
                                    case 03: break;
                                    case 04: break;
                                    case 16: break;



                                    }



                                // iIndx is still 0 here. Each later section search starts up to
                                // 100 bytes before where the previous section stopped, clamped at
                                // zero.
                                iIndx = iIndx - 100 < 0 ? 0 : iIndx - 100;
                                //coordinates of lines
                                while (true)
                                    {
                                    // A grid-line record yields two doubles, 91 and 99 bytes past
                                    // the match, scaled by un. A read past the end is ignored, and
                                    // iIndx keeps the offset it had reached.
                                    i = IndexOf(iIndx, data, GetStringBytes("GridLine__Ordinate__"), GetStringBytes("CartesianY"));
                                    if (i < 0)
                                        break;
                                    iIndx = i;
                                    try
                                        {
                                        iIndx = iIndx + 91;
                                        var x = un * BitConverter.ToDouble(data, iIndx);
                                        iIndx = iIndx + 8;
                                        var y = un * BitConverter.ToDouble(data, iIndx);
                                        labeledPoints.Add(new LabeledPoint("Out", 0, -y));
                                        labeledPoints.Add(new LabeledPoint("Out", y, 0));
                                        labeledPoints.Add(new LabeledPoint("inside", x, x));


                                        }
                                    catch
                                        {

                                        }

                                    }

                                // After reversing, the last record read comes first, and within
                                // each record the inside point precedes the two Out points.
                                labeledPoints.Reverse();

                                iIndx = iIndx - 100 < 0 ? 0 : iIndx - 100;
                                while (true)
                                    {
                                    i = IndexOf(iIndx, data, GetStringBytes("Joint__Coordinate__"), GetStringBytes("CoordSys__Global__"));
                                    if (i < 0)
                                        break;
                                    iIndx = i;
                                    var nm = string.Empty;
                                    double x = 0, y = 0, z = 0;
                                    try
                                        {
                                        // A joint record is a length byte with that many bytes
                                        // skipped, 4 more bytes, a length-prefixed UTF-8 name, 9
                                        // bytes, then x, y and z as doubles in native byte order.
                                        // With a first length of 3 and a name length of 2, x
                                        // starts 1 + 3 + 4 + 1 + 2 + 9 = 20 bytes past the match.
                                        var ln = data[iIndx++];
                                        iIndx += ln;
                                        iIndx += 4;
                                        var ln1 = data[iIndx++];
                                        nm = System.Text.Encoding.UTF8.GetString(data, iIndx, ln1);
                                        iIndx = iIndx + ln1;
                                        iIndx += 9;
                                        x = BitConverter.ToDouble(data, iIndx) * un;
                                        iIndx = iIndx + 8;
                                        y = BitConverter.ToDouble(data, iIndx) * un;
                                        iIndx = iIndx + 8;
                                        z = BitConverter.ToDouble(data, iIndx) * un;
                                        iIndx = iIndx + 8;

                                        nodes.Add(new Joint2(nm, x, y, z));

                                        }
                                    catch
                                        {

                                        }

                                    }

                                iIndx = iIndx - 100 < 0 ? 0 : iIndx - 100;
                                //connectivity Line objects
                                while (true)
                                    {
                                    i = IndexOf(iIndx, data, GetStringBytes("ConnectivitySingle__NumberPoints__"), GetStringBytes("SingleType"));
                                    if (i < 0)
                                        break;
                                    iIndx = i;
                                    var nm = string.Empty;
                                    int n1 = 0, n2 = 0;                                    
                                    var n3 = 0;
                                    try
                                        {
                                        //name
                                        var ln = data[iIndx++];
                                        iIndx += ln;
                                        iIndx += 4;
                                        var ln1 = data[iIndx++];
                                        nm = System.Text.Encoding.UTF8.GetString(data, iIndx, ln1);
                                        iIndx = iIndx + ln1;
                                        //line type
                                        var ln2 = data[iIndx++];
                                        iIndx += ln2;
                                        //some other enums
                                        iIndx += 13;
                                        n1 = BitConverter.ToInt32(data, iIndx);
                                        iIndx = iIndx + 4;
                                        n2 = BitConverter.ToInt32(data, iIndx);
                                        iIndx = iIndx + 4;

                                        var mod = FrameKind.unknown;
                                        // Ends with equal x and y form a vertical member. An index
                                        // of 0 or past the end of nodes throws, and that frame is
                                        // skipped.
                                        if (nodes[n1 - 1].x == nodes[n2 - 1].x && nodes[n1 - 1].y == nodes[n2 - 1].y)
                                            {
                                            mod = FrameKind.inside;
                                            }

                                        frames.Add(new Frame(nm, n1, n2, n3, mod));

                                        }
                                    catch
                                        {

                                        }

                                    }

                                iIndx = iIndx - 100 < 0 ? 0 : iIndx - 100;
                                //connectivity Area objects
                                while (true)
                                    {
                                    i = IndexOf(iIndx, data, GetStringBytes("AreaConnectivity"), GetStringBytes("Scripted"));
                                    if (i < 0)
                                        break;
                                    iIndx = i;
                                    var nm = string.Empty;
                                    var LineIndxs = new List<int>();
                                    var n2 = 0; 

                                    try
                                        {
                                        //name
                                        var ln = data[iIndx++];
                                        iIndx += ln;
                                        iIndx += 4;
                                        var ln1 = data[iIndx++];
                                        nm = System.Text.Encoding.UTF8.GetString(data, iIndx, ln1);
                                        iIndx = iIndx + ln1;
                                        var ln2 = data[iIndx++];
                                        iIndx += ln2;
                                        //some other enums
                                        iIndx += 13;
                                        //read count of point in connectivity
                                        var n5 = BitConverter.ToInt32(data, iIndx);
                                        iIndx = iIndx + 4;

                                        for (m = 0; m < n5; m++)
                                            {
                                            var nmin = BitConverter.ToInt32(data, iIndx);
                                            iIndx = iIndx + 4;
                                            LineIndxs.Add(nmin);
                                            }
                                        var mod = AreaKind.Plate;
                                        // An area whose joints span more than one z is a Wall; a
                                        // flat one stays a Plate.
                                        if (LineIndxs.Select(x => (nodes[x - 1].z)).Distinct().Count() > 1)
                                            {
                                            mod = AreaKind.Wall;
                                            }


                                        shells.Add(new AreaDefinition(nm, 
                                            LineIndxs.Select(x => (x, n2)).ToArray(), mod));

                                        }
                                    catch
                                        {

                                        }

                                    }


                                }
                            }

                        }
                    }
                catch
                    {
                    // This gzip start did not yield a usable block, so the search resumes one byte
                    // past it.
                    pt = offset + 1;
                    continue;
                    }
                break;
                }
            // offset holds the last gzip search result, and -2 from it sets isVersion20.
            // storyCount is -1 when no grid-line record was read.
            if (offset == -2)
                isVersion20 = true;
            storyCount = labeledPoints.Count - 1;

            }

        public override List<Entity> Draw3D()
            {
            // Entities are built only on the first call. Later calls return the same cached
            // entities from drawLines and drawShells, lines first, then meshes.
            if (isDrawed == false)
                {
                foreach (var l in frames)
                    {
                    var nd1 = nodes[l.pt1 - 1];
                    var nd2 = nodes[l.pt2 - 1];
                    var ln = new Line(
                        new devDept.Geometry.Point3D(nd1.x, nd1.y, nd1.z),
                        new devDept.Geometry.Point3D(nd2.x, nd2.y, nd2.z));

                    // Inside frames are blue and outside ones light cyan; any other kind keeps the
                    // default colour.
                    if (l.type == FrameKind.inside)
                        ln.Color = System.Drawing.Color.Blue;
                    else if (l.type == FrameKind.outside)
                        ln.Color = System.Drawing.Color.FromArgb(255, 47, 228, 255);

                    drawLines.Add(ln);

                    }
                foreach (var l in shells)
                    {

                    var pts = new List<devDept.Geometry.Point3D>();
                    foreach (var l2 in l.connPoints)
                        {
                        var nd1 = nodes[l2.Item1 - 1];
                        pts.Add( new devDept.Geometry.Point3D(nd1.x, nd1.y, nd1.z));
                        }
                    // Repeating the first joint closes the outline before the region is meshed.
                    pts.Add(pts[0]);
                    var reg = new devDept.Eyeshot.Entities.Region(new devDept.Geometry.LinearPath( pts));
                    var mesh = reg.ConvertToMesh();
                    // Every area mesh uses alpha 180 and is drawn partly transparent: grey for
                    // Plate, light blue for Shell, red for anything else, Wall included.
                    if (l.type == AreaKind.Plate)
                        mesh.Color = System.Drawing.Color.FromArgb(180, 100, 100, 100);
                    else if (l.type == AreaKind.Shell)
                        mesh.Color = System.Drawing.Color.FromArgb(180, 172, 234, 255);
                    else
                        mesh.Color = System.Drawing.Color.FromArgb(180, 255, 0, 0);


                    drawShells.Add(mesh);

                    }


                }
            isDrawed = true;
            return drawLines.Cast<Entity>().Concat(drawShells).ToList();
            }

        protected override void CalcSimilarColumn()
            {
            // This runs only when the shared comparison source is another SafeDatabase; otherwise
            // similarColumnCount keeps its value. Each position in either model adds its distance
            // to the nearest position in the other. The score is 100 minus the mean distance as a
            // percentage of 150, rounded and capped at 100. A mean of 30 gives 100 - 30 / 150 *
            // 100 = 80, and a mean above 150 gives a negative score.
            if (CsiDatabase.similarColumnSource is SafeDatabase db)
                {
                similarColumnCount = 0;
                var maxSize = 150;
                var thisPoints = GetBoundaryPoints();
                var otherPoints = db.GetBoundaryPoints();
                var pointDistList = new List<double>();
                foreach (var point in thisPoints)
                    pointDistList.Add(GetMinDistance(point, otherPoints, maxSize));

                foreach (var point in otherPoints)
                    pointDistList.Add(GetMinDistance(point, thisPoints, maxSize));
                double maxRange = 0;
                if (ArrayHelpers.HasItems(thisPoints))
                    {
                    maxRange = Math.Max(maxRange, thisPoints.Select(x => x.Item1).Max() - thisPoints.Select(x => x.Item1).Min());
                    maxRange = Math.Max(maxRange, thisPoints.Select(x => x.Item2).Max() - thisPoints.Select(x => x.Item2).Min());
                    }

                if (ArrayHelpers.HasItems(otherPoints))
                    {
                    maxRange = Math.Max(maxRange, otherPoints.Select(x => x.Item1).Max() - otherPoints.Select(x => x.Item1).Min());
                    maxRange = Math.Max(maxRange, otherPoints.Select(x => x.Item2).Max() - otherPoints.Select(x => x.Item2).Min());
                    }

                // maxRange is positive only when at least two distinct points exist, so Average
                // always gets a non-empty list. If all positions coincide or none exist, the score
                // stays 0.
                if (maxRange > 0)
                    similarColumnCount = Math.Round(Math.Min(100, 100 - pointDistList.Average() / maxSize * 100));


                }
            }
        /// <summary>
        /// Plain 2D Euclidean distance to the closest entry. maxSize is returned only for an empty
        /// list, so a distant nearest point can exceed it.
        /// </summary>
        double GetMinDistance((double, double) point, (double, double)[] points, double maxSize)
            {
            var minDistancePt = points.Select(x => (x, Math.Sqrt((x.Item1 - point.Item1) * (x.Item1 - point.Item1) + (x.Item2 - point.Item2) * (x.Item2 - point.Item2))))
                         .OrderBy(x => x.Item2).ToArray();            
            if (ArrayHelpers.HasItems(minDistancePt))
                return minDistancePt.First().Item2;
            return maxSize;
            }
        (double, double) [] GetBoundaryPoints()
            {

            // Computed on first use and then cached: the distinct x, y of the first joint of each
            // inside frame, which are the plan positions of vertical members.
            if (columnPositions == null)
                columnPositions = frames.Where(x => x.type == FrameKind.inside).
                    Select(x => (nodes[x.pt1 - 1].x, nodes[x.pt1 - 1].y)).Distinct().ToArray();
            
                    
            return columnPositions;
            }
        protected override void CalcLength()
            {
            // The flag is set before measuring, so an empty model is not measured again. Extents
            // cover every vertex of the drawn lines and meshes; with no vertices the lengths are
            // left unchanged.
            lengthsCalculated = true;            
            var pts = Draw3D().SelectMany(x => x.Vertices).ToArray();
            if (pts.Length == 0)
                return;
            lengthX = pts.Select(x => x.X).Max() - pts.Select(x => x.X).Min();
            lengthY = pts.Select(x => x.Y).Max() - pts.Select(x => x.Y).Min();
            height = pts.Select(x => x.Z).Max() - pts.Select(x => x.Z).Min();
            }

        }

    }
