/*
 * Holds a four-part version number (major, minor, revision and build), with each part kept
 * non-negative. It parses dotted text, formats back to text, and provides full ordering and
 * equality. The text constructor and ToString share a short form: when major, minor and revision
 * are all zero, the version is written and read as the build number alone. Comparison goes
 * component by component, and the operators treat null as lower than any version.
 */
using System;
using System.Globalization;
using ProtoSharp;

namespace CALVEFEN.Protocols
{
    [ProtoMessage]
    // Pins typeof(ProtoVersion).GUID, the custom serializer's meta id, to the id the generated metadata uses.
    [System.Runtime.InteropServices.Guid("b1fbae34-914c-3dc6-b288-373e036ef84d")]
    public class ProtoVersion : IComparable<ProtoVersion>, IEquatable<ProtoVersion>
    {
        /// <summary>
        /// The text constructor fills these fields directly through out parameters, bypassing the
        /// setters. In that path, the negative check inside TryParseComponent keeps the fields
        /// non-negative.
        /// </summary>
        private int _majorVersion;
        private int _minorVersion;
        private int _revision;
        private int _buildNumber;

        /// <summary>
        /// Returns false for text that is not an int or is negative. An empty token counts as 0, so
        /// "1..3" parses as 1.0.3.0.
        /// </summary>
        private bool TryParseComponent(string token, out int result)
        {
            if(string.IsNullOrEmpty(token))
            {
                result = 0;
            }
            else
            {
                if(!int.TryParse(token, out result))
                    return false;

                if(result < 0)
                    return false;
            }

            return true;
        }

        [ProtoField(1)]
        public int MajorVersion
        {
            get { return _majorVersion; }
            set
            {
                // Each component setter rejects negatives. These setters are the guard for the
                // numeric constructors and for later assignments.
                if(value < 0) throw new ArgumentOutOfRangeException("value");
                _majorVersion = value;
            }
        }

        [ProtoField(2)]
        public int MinorVersion
        {
            get { return _minorVersion; }
            set
            {
                if(value < 0) throw new ArgumentOutOfRangeException("value");
                _minorVersion = value;
            }
        }

        [ProtoField(3)]
        public int Revision
        {
            get { return _revision; }
            set
            {
                if(value < 0) throw new ArgumentOutOfRangeException("value");
                _revision = value;
            }
        }

        [ProtoField(4)]
        public int BuildNumber
        {
            get { return _buildNumber; }
            set
            {
                if(value < 0) throw new ArgumentOutOfRangeException("value");
                _buildNumber = value;
            }
        }

        public ProtoVersion() : this(0, 0, 0, 0) { }

        /// <summary>
        /// Copies major, minor and revision from version, or uses zeros for null, and always takes
        /// the build from the argument. A negative buildNumber throws through the setter.
        /// </summary>
        public ProtoVersion(ProtoVersion version, int buildNumber = 0)
        {
            if(version == null)
            {
                this.MajorVersion = 0;
                this.MinorVersion = 0;
                this.Revision = 0;
            }
            else
            {
                this.MajorVersion = version.MajorVersion;
                this.MinorVersion = version.MinorVersion;
                this.Revision = version.Revision;
            }
            
            this.BuildNumber = buildNumber;
        }

        public ProtoVersion(int majorVersion, int minorVersion, int revision = 0, int buildNumber = 0)
        {
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
            this.Revision = revision;
            this.BuildNumber = buildNumber;
        }

        public ProtoVersion(string text, int buildNumber = -1)
        {
            // Empty text throws ArgumentNullException as well, not FormatException.
            if(string.IsNullOrEmpty(text)) throw new ArgumentNullException("text");

            //split version onto:
            //    majorVersion.minorVersion.revision.buildNumber
            //    or
            //    buildNumber

            var tokens = text.Split('.');
            if(tokens.Length == 1)
            {
                if(!TryParseComponent(tokens[0], out _buildNumber))
                    throw new FormatException("Invalid version text format: " + text);

                _majorVersion = 0;
                _minorVersion = 0;
                _revision = 0;
            }
            else
            {
                if(tokens.Length > 4)
                    throw new FormatException("Invalid version text format: " + text);

                if(!TryParseComponent(tokens[0], out _majorVersion))
                    throw new FormatException("Invalid version text format: " + text);

                if(!TryParseComponent(tokens[1], out _minorVersion))
                    throw new FormatException("Invalid version text format: " + text);

                if(tokens.Length > 2)
                {
                    if(!TryParseComponent(tokens[2], out _revision))
                        throw new FormatException("Invalid version text format: " + text);

                    if(tokens.Length > 3)
                    {
                        if(!TryParseComponent(tokens[3], out _buildNumber))
                            throw new FormatException("Invalid version text format: " + text);
                    }
                    else
                    {
                        _buildNumber = 0;
                    }
                }
                else
                {
                    _revision = 0;
                    _buildNumber = 0;
                }
            }

            if(buildNumber >= 0) _buildNumber = buildNumber; //override
        }        

        public override string ToString()
        {
            if(_majorVersion == 0 && _minorVersion == 0 && _revision == 0)
                return _buildNumber.ToString(CultureInfo.InvariantCulture);

            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", this.MajorVersion, this.MinorVersion, this.Revision, this.BuildNumber);
        }

        public int CompareTo(ProtoVersion other)
        {
            // Any version sorts after null.
            if(object.ReferenceEquals(other, null))
                return 1;

            if(this.MajorVersion != other.MajorVersion)
                return this.MajorVersion - other.MajorVersion;

            if(this.MinorVersion != other.MinorVersion)
                return this.MinorVersion - other.MinorVersion;

            if(this.Revision != other.Revision)
                return this.Revision - other.Revision;

            return this.BuildNumber - other.BuildNumber;
        }

        public bool Equals(ProtoVersion other)
        {
            // A null other gets 1 from CompareTo, so Equals returns false.
            return this.CompareTo(other) == 0;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a ProtoVersion becomes null through as, so it compares
            // unequal.
            return this.CompareTo(obj as ProtoVersion) == 0;
        }

        public override int GetHashCode()
        {
            // Equal versions have identical components and therefore equal hashes, which keeps
            // this consistent with Equals.
            return _majorVersion.GetHashCode() ^ _minorVersion.GetHashCode() ^ _revision.GetHashCode() ^ _buildNumber.GetHashCode();
        }

        public static bool operator == (ProtoVersion left, ProtoVersion right)
        {
            // Two nulls are equal, and a null left with a non-null right is not. A non-null left
            // defers to CompareTo, which handles a null right.
            if(object.ReferenceEquals(left, null))
                return object.ReferenceEquals(right, null);

            return left.CompareTo(right) == 0;
        }

        public static bool operator != (ProtoVersion left, ProtoVersion right)
        {
            if(object.ReferenceEquals(left, null))
                return !object.ReferenceEquals(right, null);

            return left.CompareTo(right) != 0;
        }

        public static bool operator > (ProtoVersion left, ProtoVersion right)
        {
            // A null left is never greater than anything.
            if(object.ReferenceEquals(left, null))
                return false;

            return left.CompareTo(right) > 0;
        }

        public static bool operator < (ProtoVersion left, ProtoVersion right)
        {
            // null < x holds for every non-null x, matching CompareTo's rule that null is lowest.
            // Null is not less than null.
            if(object.ReferenceEquals(left, null))
                return !object.ReferenceEquals(right, null);

            return left.CompareTo(right) < 0;
        }

        public static bool operator >= (ProtoVersion left, ProtoVersion right)
        {
            // A null left satisfies >= only when the right side is null too.
            if(object.ReferenceEquals(left, null))
                return object.ReferenceEquals(right, null);

            return left.CompareTo(right) >= 0;
        }

        public static bool operator <= (ProtoVersion left, ProtoVersion right)
        {
            // A null left is <= every value, including null.
            if(object.ReferenceEquals(left, null))
                return true;

            return left.CompareTo(right) <= 0;
        }
    }
}
