using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Color = System.Drawing.Color;

namespace CSI_Explorer.ETABS
{
	/// <summary>
	/// Reads a model file: it finds a gzip stream, decompresses it, then scans the result for
	/// length-prefixed section keys. Each section's scan uses the next section's key as its end
	/// marker, so the sections are read in a fixed order.
	/// </summary>
	public class EtabsDatabase : CsiDatabase
	{
		#region Variables
		internal List<LabeledPoint> Stories = new List<LabeledPoint>();
		internal List<Joint2> Joints = new List<Joint2>();
		internal List<Frame> Frames = new List<Frame>();
		internal List<AreaDefinition> AreaDefinitions = new List<AreaDefinition>();
		internal List<Joint> LineObjects = new List<Joint>();
		internal List<AreaObject> AreaObjects = new List<AreaObject>();

		/// <summary>
		/// Filled once by GetBoundaryPoints and reused after that.
		/// </summary>
		private (double,double)[] boundaryPoint;

		#endregion

		#region Constructors
		public EtabsDatabase(byte[] bytes) : base(Encoding.UTF8.GetString(new byte[] { 69, 84, 65, 66, 83 }))
		{
			ParseBytes(bytes);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Measures the extents of the drawn entities, so it builds the drawing if that has not
		/// been done. If nothing is drawn, the lengths stay -1 and the properties read 0.
		/// </summary>
		protected override void CalcLength()
		{
			lengthsCalculated = true;
			Point3D[] points = Draw3D().SelectMany(x => x.Vertices).ToArray();

			if (points.Length != 0)
			{
				lengthX = points.Select(x => x.X).Max() - points.Select(x => x.X).Min();
				lengthY = points.Select(x => x.Y).Max() - points.Select(x => x.Y).Min();
				height = points.Select(x => x.Z).Max() - points.Select(x => x.Z).Min();
			}
		}
		
		/// <summary>
		/// Tries gzip candidates in turn. Any exception that escapes the section reads moves the
		/// search to the byte after the failed offset. The loop stops at the first stream read
		/// through, when no candidate is left, or when the major version is 9 or below.
		/// </summary>
		internal void ParseBytes(byte[] b)
		{
			long startPosition = 0, offset;
			while (true)
			{
				(var verInfo, offset) = FindGzipStartInStream(startPosition, b, false);
				// Versions are taken from the first header read only. Retries keep them.
				if (versions == null || versions.Length == 0) versions = verInfo;

				if (offset < 0 || int.Parse(versions[0]) <= 9) break;

				try
				{
					using (MemoryStream memoryStream = new MemoryStream(b))
					{
						memoryStream.Seek(offset, SeekOrigin.Begin);
						using (GZipStream gz = new GZipStream(memoryStream, CompressionMode.Decompress))
						using (var decompressedStream = new MemoryStream())
						{
							gz.CopyTo(decompressedStream);
							byte[] buffer = decompressedStream.ToArray();

							#region FindUnit

							double multipleOfUnit = 1;

							int position = 0;
							while (true)
							{
								// A scan ends at the stories key, so only unit records before the
								// stories section count. The last one found wins.
								var matchPosition = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547228712)), GetStringBytes(StringLookup.Get(547228735)));
								if (matchPosition < 0) break;
								position = matchPosition;

								try
								{
									// position moves past the match before anything is read, so a
									// failed read cannot find the same match again. Layout after
									// the key: 56 bytes, then the unit code as an Int32.
									position += 56;
									int unitType = BitConverter.ToInt32(buffer, position);
									position += 4;

									// An unknown code keeps the previous multiplier, which starts
									// at 1. Every length read later is multiplied by it.
									switch (unitType)
									{
										case 1:
											multipleOfUnit = 2.54;
											break;
										case 2:
											multipleOfUnit = 30.48;
											break;
										case 3:
											multipleOfUnit = 0.0001;
											break;
										case 4:
											multipleOfUnit = 0.1;
											break;
										case 5:
											multipleOfUnit = 1;
											break;
										case 6:
											multipleOfUnit = 100;
											break;
									}

									// gravity unit, not applied
									position += 4;
								}
								catch { }
							}
							#endregion

							#region FindStoreys

							// Backs up 100 bytes, never below 0, so the next key is found even
							// when the last read ran past it.
							position = position - 100 < 0 ? 0 : position - 100;

							bool isFirst = true;
							double buffFloor = 0;

							while (true)
							{
								var matchPosition = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547228735)), GetStringBytes(StringLookup.Get(547228747)));
								if (matchPosition < 0) break;
								position = matchPosition;

								string storeyStr = string.Empty;

								try
								{
									// The match starts at the key's own length byte, so the first
									// string read is the key itself.
									byte strLength1 = buffer[position++];
									Encoding.UTF8.GetString(buffer, position, strLength1);
									position += strLength1;

									position += 4;

									byte strLength3 = buffer[position++];
									storeyStr = Encoding.UTF8.GetString(buffer, position, strLength3);
									position += strLength3;

									byte strLength5 = buffer[position++];
									string tHeightBelow = Encoding.UTF8.GetString(buffer, position, strLength5);
									position += strLength5;

									// The first record whose third string is not "height" ends the
									// stories scan. Stories read so far are kept.
									if (tHeightBelow.ToLower() != "height") break;

									position += 8;

									double height = BitConverter.ToDouble(buffer, position);
									position += 8;

									position += 52;
									int isMaster = BitConverter.ToInt32(buffer, position);
									position += 8;

									// Only records flagged 1 become stories. Each one stores its
									// height above the previous kept story, so elevations 0, 300
									// and 650 give heights 0, 300 and 350. isFirst clears after
									// any record, kept or not.
									if (isMaster == 1)
									{
										double clearHeight = height * multipleOfUnit;
										if (isFirst)
										{
											this.Stories.Add(new LabeledPoint(storeyStr, 0, clearHeight));
										}
										else
										{
											this.Stories.Add(new LabeledPoint(storeyStr, clearHeight - buffFloor, clearHeight));
										}

										buffFloor = height * multipleOfUnit;
									}

									isFirst = false;
								}
								catch
								{
								}
							}

							// Reverses file order. Story numbers in line and area records are
							// 1-based into this reversed list, so number 1 is the last story read.
							this.Stories.Reverse();

							#endregion

							#region Joints

							position = position - 100 < 0 ? 0 : position - 100;

							while (true)
							{
								var matchPosition = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547228768)), GetStringBytes(StringLookup.Get(547228784)));
								if (matchPosition < 0) break;
								position = matchPosition;

								string label = string.Empty;

								double xCoord = 0;
								double yCoord = 0;
								double zCoord = 0;

								try
								{
									// Skips the key string, 4 bytes and a second string. The third
									// string is the point label, and x, y, z follow after 2 more
									// bytes.
									byte strLength1 = buffer[position++];
									position += strLength1;

									position += 4;

									byte strLength3 = buffer[position++];
									position += strLength3;

									byte strLength4 = buffer[position++];
									label = Encoding.UTF8.GetString(buffer, position, strLength4);
									position += strLength4;

									position += 2;
									xCoord = BitConverter.ToDouble(buffer, position);
									position += 8;
									yCoord = BitConverter.ToDouble(buffer, position);
									position += 8;
									zCoord = BitConverter.ToDouble(buffer, position);
									position += 8;

									// Line and area records refer to points by 1-based position in
									// Joints, so the list must keep file order.
									Joints.Add(new Joint2(label, xCoord * multipleOfUnit, yCoord * multipleOfUnit, zCoord * multipleOfUnit));
								}
								catch { }
							}

							#endregion

							#region Frames

							position = position - 100 < 0 ? 0 : position - 100;

							while (true)
							{
								var matchPosition = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547228784)), GetStringBytes(StringLookup.Get(547229582)));
								if (matchPosition < 0) break;
								position = matchPosition;

								string frameLabel = string.Empty;

								int pointA = 0;
								int pointB = 0;
								int storyOffset = 0;

								try
								{
									byte strLength1 = buffer[position++];
									position += strLength1;

									position += 4;

									byte strLength3 = buffer[position++];
									position += strLength3;

									byte strLength4 = buffer[position++];
									frameLabel = Encoding.UTF8.GetString(buffer, position, strLength4);
									position += strLength4;

									position += 2;

									pointA = BitConverter.ToInt32(buffer, position);
									position += 4;

									pointB = BitConverter.ToInt32(buffer, position);
									position += 4;

									storyOffset = BitConverter.ToInt32(buffer, position);
									position += 4;

									FrameKind type = FrameKind.Other;
									// The kind comes from the label's first letter only: B gives
									// beam, D brace, L link, and anything else Other. An empty
									// label throws, and that record is skipped.
									if (frameLabel[0] == 'B' || frameLabel[0] == 'b')
									{
										type = FrameKind.Beam;
									}
									else if (frameLabel[0] == 'D' || frameLabel[0] == 'd')
									{
										type = FrameKind.Brace;
									}
									else if (frameLabel[0] == 'L' || frameLabel[0] == 'l')
									{
										type = FrameKind.Link;
									}

									this.Frames.Add(new Frame(frameLabel, pointA, pointB, storyOffset, type));
								}
								catch { }
							}

							(int, Frame)[] indexedFrames = Frames.Select((x, i) => (i, x)).ToArray();
							(int, Frame)[] otherFrames = indexedFrames.Where(x => x.Item2.type == FrameKind.Other).ToArray();
							(int, Frame)[] beamFrames = indexedFrames.Where(x => x.Item2.type == FrameKind.Beam).ToArray();
							(int, Frame)[] braceFrames = indexedFrames.Where(x => x.Item2.type == FrameKind.Brace).ToArray();
							(int, Frame)[] linkFrames = indexedFrames.Where(x => x.Item2.type == FrameKind.Link).ToArray();

							#endregion

							#region AreaDefinitions

							position = position - 100 < 0 ? 0 : position - 100;

							while (true)
							{
								int matchPos = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547229582)), GetStringBytes(StringLookup.Get(547229596)));
								if (matchPos < 0) break;
								position = matchPos;

								string label = string.Empty;

								List<int> connPoints = new List<int>();
								List<(int, int)> connPairs = new List<(int, int)>();
								int connNum = 0;

								try
								{
									byte str1 = buffer[position++];
									position += str1;
									position += 4;
									byte str3 = buffer[position++];
									position += str3;
									byte str4 = buffer[position++];
									label = Encoding.UTF8.GetString(buffer, position, str4);
									position += str4;

									// 2 + 4 + 1 bytes lie between the label and the point count.
									position += 2;
									position += 4;
									position += 1;

									// connNum point numbers follow, then 5 bytes, then one story
									// offset per point in the same order. Each pair is (point
									// number, story offset).
									connNum = BitConverter.ToInt32(buffer, position);
									position += 4;

									for (int i = 0; i < connNum; i++)
									{
										int connPoint = BitConverter.ToInt32(buffer, position);
										position += 4;
										connPoints.Add(connPoint);
									}
									position += 1;
									position += 4;

									for (int i = 0; i < connNum; i++)
									{
										int membPoint = BitConverter.ToInt32(buffer, position);
										position += 4;
										connPairs.Add((connPoints[i], membPoint));
									}

									// W gives a wall and A gives Area. Every other first letter,
									// including F, gives a floor.
									AreaKind type = AreaKind.Floor;
									if (label[0] == 'W' || label[0] == 'w')
									{
										type = AreaKind.Wall;
									}
									else if (label[0] == 'F' || label[0] == 'f')
									{
										type = AreaKind.Floor;
									}
									else if (label[0] == 'A' || label[0] == 'a')
									{
										type = AreaKind.Area;
									}

									this.AreaDefinitions.Add(new AreaDefinition(label, connPairs.ToArray(), type));
								}
								catch
								{
								}
							}

							(int, AreaDefinition)[] indexedAreas = AreaDefinitions.Select((x, i) => (i, x)).ToArray();
							(int, AreaDefinition)[] wallAreas = indexedAreas.Where(x => x.Item2.type == AreaKind.Wall).ToArray();
							(int, AreaDefinition)[] floorAreas = indexedAreas.Where(x => x.Item2.type == AreaKind.Floor).ToArray();
							(int, AreaDefinition)[] otherAreas = indexedAreas.Where(x => x.Item2.type == AreaKind.Area).ToArray();

							#endregion

							#region LineObjects

							// Jumps to the area-object key before backing up. If that key is
							// absent, IndexOf gives -1, the back-up clamps to 0, and the scan
							// below starts at the buffer's start.
							position = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547229596)), GetStringBytes(StringLookup.Get(547229606)));
							position = position - 100 < 0 ? 0 : position - 100;

							while (true)
							{
								int matchPos = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547229606)), GetStringBytes(StringLookup.Get(547229618)));
								if (matchPos < 0) break;
								position = matchPos;

								string label = string.Empty;

								int frameNo = 0;
								int storyNo = 0;
								int connValue = 0;
								int assignValue = 0;
								int frameAssign = 0;

								try
								{
									byte str1 = buffer[position++];
									position += str1;
									position += 4;

									byte str2 = buffer[position++];
									position += str2;

									byte strLabel = buffer[position++];
									label = Encoding.UTF8.GetString(buffer, position, strLabel);
									position += strLabel;

									frameNo = BitConverter.ToInt32(buffer, position);
									position += 4;

									storyNo = BitConverter.ToInt32(buffer, position);
									position += 4;

									connValue = BitConverter.ToInt32(buffer, position);
									position += 4;

									position += 1;

									// Finds the next two-byte marker whose following Int32 is
									// nonzero. That Int32 is assignValue, and the one after it
									// picks the frame kind. Meeting the area-object key first ends
									// the whole line-object scan, not only this record.
									int index2 = IndexOf(position, buffer, new byte[] { 240, 63 }, GetStringBytes(StringLookup.Get(547229618)));
									if (index2 < 0) break;
									while (BitConverter.ToInt32(buffer, index2 + 2) == 0)
									{
										index2 = IndexOf(index2 + 2, buffer, new byte[] { 240, 63 }, GetStringBytes(StringLookup.Get(547229618)));
										if (index2 < 0) break;
									}
									if (index2 < 0) break;
									position = index2 + 2;

									assignValue = BitConverter.ToInt32(buffer, position);
									position += 4;
									frameAssign = BitConverter.ToInt32(buffer, position);
									position += 4;

									int frameIndex = 0;
									FrameKind type = FrameKind.Other;
									// frameNo is 1-based within the frames of the chosen kind, and
									// the tables above map it back to its index in Frames. For
									// example, kind 2 with frameNo 3 takes the third beam. An
									// unknown kind keeps index 0 and type Other. An out-of-range
									// frameNo throws and drops the record.
									switch (frameAssign)
									{
										case 1:
											type = FrameKind.Other;
											frameIndex = otherFrames[frameNo - 1].Item1;
											break;
										case 2:
											type = FrameKind.Beam;
											frameIndex = beamFrames[frameNo - 1].Item1;
											break;
										case 3:
											type = FrameKind.Brace;
											frameIndex = braceFrames[frameNo - 1].Item1;
											break;
										case 4:
											type = FrameKind.Link;
											frameIndex = linkFrames[frameNo - 1].Item1;
											break;
									}
									LineObjects.Add(new Joint(label, frameIndex, Frames[frameIndex].label, storyNo, connValue, type, assignValue));
								}
								catch { }
							}

							#endregion

							#region AreaObjects

							position = position - 100 < 0 ? 0 : position - 100;

							while (true)
							{
								int matchPos = IndexOf(position, buffer, GetStringBytes(StringLookup.Get(547229618)), GetStringBytes(StringLookup.Get(547229646)));
								if (matchPos < 0) break;
								position = matchPos;

								string label = string.Empty;

								int areaNo = 0;
								int storyNo = 0;
								int valueA = 0;
								int valueB = 0;

								try
								{
									byte str1 = buffer[position++];
									position += str1;
									position += 4;

									byte str2 = buffer[position++];
									position += str2;

									byte strLabel = buffer[position++];
									label = Encoding.UTF8.GetString(buffer, position, strLabel);
									position += strLabel;

									areaNo = BitConverter.ToInt32(buffer, position);
									position += 4;

									storyNo = BitConverter.ToInt32(buffer, position);
									position += 4;

									valueA = BitConverter.ToInt32(buffer, position);
									position += 4;

									valueB = BitConverter.ToInt32(buffer, position);
									position += 4;

									// The marker here is five bytes long. The Int32 after it must
									// be nonzero. The next 4 bytes are skipped, and the Int32
									// after them selects the area kind.
									int index2 = IndexOf(position, buffer, new byte[] { 240, 63, 0, 0, 0 }, GetStringBytes(StringLookup.Get(547229646)));
									if (index2 < 0) break;
									while (BitConverter.ToInt32(buffer, index2 + 5) == 0)
									{
										index2 = IndexOf(index2 + 5, buffer, new byte[] { 240, 63, 0, 0, 0 }, GetStringBytes(StringLookup.Get(547229646)));
										if (index2 < 0) break;
									}
									if (index2 < 0) break;
									position = index2 + 5;

									position += 4;
									int areaAssign = BitConverter.ToInt32(buffer, position);
									position += 4;

									int definitionIndex = 0;
									// areaNo is 1-based within the definitions of the chosen kind:
									// 1 for walls, 2 for floors, 4 for Area. Any other code is
									// read as a floor.
									switch (areaAssign)
									{
										case 1:
											definitionIndex = wallAreas[areaNo - 1].Item1;
											break;
										case 2:
											definitionIndex = floorAreas[areaNo - 1].Item1;
											break;
										case 4:
											definitionIndex = otherAreas[areaNo - 1].Item1;
											break;
										default:
											definitionIndex = floorAreas[areaNo - 1].Item1;
											break;
									}
									AreaObjects.Add(new AreaObject(label, definitionIndex, storyNo, valueA, valueB));
								}
								catch { }
							}

							#endregion
						}
					}
				}
				catch
				{
					// Retrying from the byte after this magic makes FindGzipStartInStream return
					// the next candidate.
					startPosition = offset + 1;
					continue;
				}
				break;
			}
			int.Parse(versions[0]);
			// One less than the stories found. No stories gives -1, which NumStory reports as 0.
			this.storyCount = Stories.Count - 1;
		}

		/// <summary>
		/// Builds the entities once. Later calls return the same cached lists. Point numbers and
		/// story numbers are 1-based here.
		/// </summary>
		public override List<Entity> Draw3D()
		{
			if (!this.isDrawed)
			{
				foreach (Joint f in LineObjects)
				{
					int storyOffset1 = Frames[f.frameIndex].storyOffset;
					// A negative offset puts both ends on the offset story. A positive one moves
					// only the first end: story number 5 with offset 1 puts p1 on Stories[5] and
					// p2 on Stories[4].
					int storyOffset2 = storyOffset1 < 0 ? storyOffset1 : 0;

					Joint2 p1 = Joints[Frames[f.frameIndex].pt1 - 1];
					Joint2 p2 = Joints[Frames[f.frameIndex].pt2 - 1];

					LabeledPoint story1 = Stories[f.storyIndex - 1 + storyOffset1];
					LabeledPoint story2 = Stories[f.storyIndex - 1 + storyOffset2];

					// Point z is measured down from the story elevation, so elevation 300 with z
					// 20 gives 280.
					double top1 = story1.elevation - p1.z;
					double top2 = story2.elevation - p2.z;

					Line line = new Line(new Point3D(p1.x, p1.y, top1), new Point3D(p2.x, p2.y, top2));

					// Beams and braces keep the default line color.
					if (f.type == FrameKind.Other)
						line.Color = Color.Blue;
					else if (f.type == FrameKind.Link)
						line.Color = Color.FromArgb(255, 47, 228, 255);

					this.drawLines.Add(line);
				}

				foreach (AreaObject s in AreaObjects)
				{
					List<Point3D> pointArr = new List<Point3D>();

					foreach ((int, int) connPoint in AreaDefinitions[s.definitionIndex].connPoints)
					{
						// Each corner uses its own story: the area's story number plus that
						// corner's offset.
						double height = Stories[s.storyIndex - 1 + connPoint.Item2].elevation - Joints[connPoint.Item1 - 1].z;

						Point3D point = new Point3D(Joints[connPoint.Item1 - 1].x, Joints[connPoint.Item1 - 1].y, height);
						pointArr.Add(point);
					}
					// Repeating the first point closes the outline. This needs at least one
					// corner.
					pointArr.Add(pointArr[0]);

					devDept.Geometry.LinearPath linearPath = new devDept.Geometry.LinearPath(pointArr);
					Region region = new Region(linearPath);

					Mesh mesh = region.ConvertToMesh();

					if (AreaDefinitions[s.definitionIndex].type == AreaKind.Floor)
					{
						mesh.Color = Color.FromArgb(180, 100, 100, 100);
					}
					else if (AreaDefinitions[s.definitionIndex].type == AreaKind.Area)
					{
						mesh.Color = Color.FromArgb(180, 172, 234, 255);
					}
					else
					{
						mesh.Color = Color.FromArgb(180, 255, 0, 0);
					}

					this.drawShells.Add(mesh);
				}
			}

			this.isDrawed = true;
			return this.drawLines.Cast<Entity>().Concat(this.drawShells).ToList();
		}

		/// <summary>
		/// Scores 0..100 for how closely the column positions of this model and the shared source
		/// match. Nearest-neighbour distances are taken both ways, with 150 used when the other
		/// side is empty. The score is 100 minus their average as a percent of 150, so an average
		/// of 30 gives 80. Averages above 150 give a negative score, which reads as 0.
		/// </summary>
		protected override void CalcSimilarColumn()
		{
			if (CsiDatabase.similarColumnSource is EtabsDatabase s)
			{
				similarColumnCount = 0;

				// distance with difference boundary point
				double maxSize = 150;
				var thisPoints = GetBoundaryPoints();
				var otherPoints = s.GetBoundaryPoints();

				List<double> pointDistList = new List<double>();

				foreach ((double,double) point in thisPoints)
				{
					// Measuring both ways means a column missing on either side lowers the score.
					pointDistList.Add(GetMinDistance(point, otherPoints, maxSize));
				}

				foreach ((double, double) point in otherPoints)
				{
					pointDistList.Add(GetMinDistance(point, thisPoints, maxSize));
				}

				double maxRange = 0;

				if (thisPoints.Any()) maxRange = Math.Max(maxRange, thisPoints.Select(x => x.Item1).Max() - thisPoints.Select(x => x.Item1).Min());
				if (thisPoints.Any()) maxRange = Math.Max(maxRange, thisPoints.Select(x => x.Item2).Max() - thisPoints.Select(x => x.Item2).Min());
				if (otherPoints.Any()) maxRange = Math.Max(maxRange, otherPoints.Select(x => x.Item1).Max() - otherPoints.Select(x => x.Item1).Min());
				if (otherPoints.Any()) maxRange = Math.Max(maxRange, otherPoints.Select(x => x.Item2).Max() - otherPoints.Select(x => x.Item2).Min());

				// maxRange > 0 needs at least one point, so the average below never runs on an
				// empty list. If all points coincide, the score stays 0.
				if (maxRange > 0)
				{
					similarColumnCount = Math.Round(Math.Min(100, 100 - ((pointDistList.Average() / maxSize) * 100)));
				}
			}
		}

		/// <summary>
		/// Distance to the nearest point of the set, or maxSize when the set is empty.
		/// </summary>
		private double GetMinDistance((double, double) point, (double, double)[] points,double maxSize)
		{
			var minDistancePt = points
				.Select(x => new
				{
					target = x,
					dist = Math.Sqrt((x.Item1 - point.Item1) * (x.Item1 - point.Item1) + (x.Item2 - point.Item2) * (x.Item2 - point.Item2))
				})
				.OrderBy(x => x.dist)
				.ToArray();

			if (minDistancePt.Any())
			{
				return minDistancePt.First().dist;
			}

			return maxSize;
		}

		/// <summary>
		/// Distinct plan positions of the first end of every Other-kind line object. They are
		/// computed once, so later changes to LineObjects are not seen.
		/// </summary>
		private (double, double)[] GetBoundaryPoints()
		{
			if (boundaryPoint == null)
			{
				boundaryPoint = LineObjects
					.Where(x => x.type == FrameKind.Other)
					.Select(x => (Joints[Frames[x.frameIndex].pt1 - 1].x, Joints[Frames[x.frameIndex].pt1 - 1].y))
					.Distinct()
					.ToArray();
			}

			return boundaryPoint;
		}
		#endregion
	}
}
