/*
 * Abstract base for a model database loaded from a file. It holds metadata (type, name, path,
 * version parts, date), works out plan lengths and height lazily through the overridable
 * CalcLength, and caches a similar-column count that is recomputed when the shared static source
 * changes. Static helpers scan raw byte buffers: one reads version text from the header and finds
 * where a gzip stream starts, and one searches for a byte pattern with an optional stop pattern.
 * Equality and hashing use only baseOffset, typeName and path, and the hash is cached after its
 * first computation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using CSI_Explorer;
using CSI_Explorer.ETABS;

namespace CSI_Explorer.ETABS
{
    public abstract class CsiDatabase : IEquatable<CsiDatabase>
    {
        private int hashCode;

        #region Members
        internal static object sharedStateOne;
        internal static object sharedStateTwo;
        public bool isVersion20;
        protected bool isDrawed;
        internal double baseOffset;
        internal int storyCount;
        internal bool lengthsCalculated;
        internal double similarColumnCount;
        internal static CsiDatabase similarColumnSource;
        internal CsiDatabase lastSimilarSource;
        protected static bool isInDrawPlan;

        public List<devDept.Eyeshot.Entities.Line> drawLines = new List<devDept.Eyeshot.Entities.Line>();
        public List<devDept.Eyeshot.Entities.Mesh> drawShells = new List<devDept.Eyeshot.Entities.Mesh>();
        #endregion

        /// <summary>
        /// Only typeName comes from the caller; the other text fields start empty and baseOffset
        /// starts at zero.
        /// </summary>
        internal CsiDatabase(string databaseType)
        {
            typeName = databaseType;

            date = string.Empty;
            baseOffset = 0.0;

            name = string.Empty;
            path = string.Empty;

        }

        #region Methods

        /// <summary>
        /// Reading Lx, Ly and Heigh here may trigger CalcLength as a side effect.
        /// </summary>
        public virtual string Description()
        {
            return TypeStr + "\n " + "Ver " + Version + "\n " + "No. Story " + NumStory + "\n " + "H " + Heigh + "\n " + "X " + Lx + "\n " + "Y " + Ly + "\n ";
        }

        #endregion

        #region Member Variables
        internal string typeName = string.Empty;
        internal string date = string.Empty;
        internal string[] versions = new string[] { };
        internal string name = string.Empty;
        internal string path = string.Empty;
        internal double lengthX = -1;
        internal double lengthY = -1;
        internal double height = -1;
        #endregion
        #region  Properties
        /// <summary>
        /// All property setters are empty, so assigning to these properties has no effect.
        /// </summary>
        public string TypeStr { get { return typeName; } set { } }
        public string Name { get { return name; } set { } }
        public string Path { get { return path; } set { } }
        /// <summary>
        /// A zero or negative storyCount is reported as 0.
        /// </summary>
        public double NumStory { get { return storyCount > 0 ? storyCount : 0; } set { } }
        public string Version { get { return string.Join(".", versions); } set { } }
        public string Date { get { return date; } set { } }
        /// <summary>
        /// Only marks the instance as drawn; this base version returns no entities.
        /// </summary>
        public virtual List<devDept.Eyeshot.Entities.Entity> Draw3D()
        {
            isDrawed = true;
            return new List<devDept.Eyeshot.Entities.Entity>();
        }
        public double Lx
        {
            get
            {
                // Lengths are recomputed on every read until CalcLength sets lengthsCalculated.
                if (!lengthsCalculated)
                    CalcLength();
                // The -1 default (not computed) reads as 0; otherwise the value is divided by 100
                // and rounded to one decimal, so 1234 becomes 12.3.
                return lengthX >= 0 ? Math.Round(lengthX / 100.0, 1) : 0;
            }
            set { }
        }
        public double Ly
        {
            get
            {
                if (!lengthsCalculated)
                    CalcLength();
                return lengthY >= 0 ? Math.Round(lengthY / 100.0, 1) : 0;
            }
            set { }
        }
        public double Heigh
        {
            get
            {
                if (!lengthsCalculated)
                    CalcLength();
                return height >= 0 ? Math.Round(height / 100.0, 1) : 0;
            }
            set { }
        }

        public double SimilarColumns
        {
            get
            {
                // These comparisons use the overloaded operators, so sources count as the same
                // when they have equal baseOffset, typeName and path, even if they are different
                // instances.
                if (similarColumnSource != null && similarColumnSource != lastSimilarSource)
                {
                    CalcSimilarColumn();
                    lastSimilarSource = similarColumnSource;
                }
                return similarColumnCount >= 0 ? similarColumnCount : 0;
            }
            set { }
        }

        protected virtual void CalcSimilarColumn()
        {

        }


        #endregion
        #region ProtectedMethods
        protected virtual void CalcLength() { }
        protected static byte[] GetStringBytes(string str)
        {
            // The length takes one byte, so only its low 8 bits are kept. "abc" becomes {3, 'a',
            // 'b', 'c'}.
            byte x = (byte)str.Length;
            return new byte[] { x }.Concat(Encoding.ASCII.GetBytes(str)).ToArray();
        }

        protected static (string[], long) FindGzipStartInStream(long start, byte[] buffer, bool isSafe)
        {
            int iByte;
            var lsb = buffer.Length;
            byte priorByte = 0;
            // Version text is taken from bytes 32–47 and split on dots and spaces with empty parts
            // dropped, so "19.1.0" gives ["19","1","0"]. If that yields fewer than two parts,
            // bytes 16–31 are read instead.
            string[] verInfo = Encoding.UTF8.GetString(buffer.Take(48).Skip(32).ToArray()).Split('.', ' ')
                    .Where(x => x != string.Empty).ToArray();
            if (verInfo.Length < 2)
                verInfo = Encoding.UTF8.GetString(buffer.Take(48).Skip(16).ToArray()).Split('.', ' ')
                    .Where(x => x != string.Empty).ToArray();
            // With isSafe set, a major version above 16 returns -2 without scanning. verInfo[0]
            // must parse as an int here.
            if (isSafe && int.Parse(verInfo[0]) > 16)
                return (verInfo, -2);
            for (iByte = 0; iByte < lsb; iByte++)
            {
                var b = buffer[iByte];
                // Looks for the gzip magic pair 0x1F 0x8B and returns the index of its first byte,
                // but only if that index is at or after start. -1 means no pair was found.
                if (priorByte == 0x1f && b == 0x8b && iByte - 1 >= start)
                    return (verInfo, iByte - 1);
                priorByte = b;
            }
            return (verInfo, -1);
        }
        protected static int IndexOf(int iStart, byte[] haystack, byte[] needle, byte[] endStr)
        {
            // The scan stops early enough for the longer of the two patterns. For example, with a
            // haystack of 10 bytes, a needle of 2 and an endStr of 4, the last position tried is
            // 6, so a needle in the final bytes is not found.
            var len = endStr != null ? Math.Max(needle.Length, endStr.Length) : needle.Length;
            for (var i = iStart; i <= haystack.Length - len; i++)
            {
                var match = true;
                for (var j = 0; j < needle.Length; j++)
                {
                    if (haystack[i + j] != needle[j])
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                    return i;
                // The needle is checked first at each position. If endStr matches before any
                // needle is found, the search stops and returns -1.
                if (endStr != null)
                {
                    var bEnd = true;
                    for (var j = 0; j < endStr.Length; j++)
                    {
                        if (haystack[i + j] != endStr[j])
                        {
                            bEnd = false;
                            break;
                        }
                    }
                    if (bEnd)
                        return -1;
                }
            }
            return -1;
        }
        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as CsiDatabase);
        }

        public bool Equals(CsiDatabase other)
        {
            // Casting to object avoids calling the overloaded == and so prevents recursion.
            return (object)other != null &&
                   baseOffset == other.baseOffset &&
                   typeName == other.typeName &&
                   path == other.path;
        }

        public override int GetHashCode()
        {
            // A zero field means the hash has not been computed yet. Changing baseOffset, typeName
            // or path after the first call leaves the cached hash out of date.
            if (hashCode == 0)
            {
                var hashCode = 1723627163;
                hashCode = hashCode * -1521134295 + baseOffset.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(typeName);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(path);
                this.hashCode = hashCode;
            }
            return hashCode;
        }
        internal virtual void ResetState() { }
        public static bool operator ==(CsiDatabase left, CsiDatabase right)
        {
            // The default comparer handles nulls and then calls the typed Equals.
            return EqualityComparer<CsiDatabase>.Default.Equals(left, right);
        }

        public static bool operator !=(CsiDatabase left, CsiDatabase right)
        {
            return !(left == right);
        }
    }
}
