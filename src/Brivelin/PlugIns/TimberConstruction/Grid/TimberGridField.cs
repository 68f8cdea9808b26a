using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Brivelin.CyUtil.Attributes;
using Brivelin.CyCore.Grids;
using Brivelin.CyMath;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Collections;
using Brivelin.CyMath.Geo2D;

namespace Brivelin.PlugIns.TimberConstruction.Grid {
	/// <summary>
	/// Stores the three distances between an opening and its grid field in one vector and writes
	/// them under the single key "distances".
	/// </summary>
	[Serializable, ClassVersion (1)]
	public class OpeningDistance : ISerializable {

		#region Private Constants

		private const int CurrentVersion = 1;

		#endregion

		#region Private Variables

			/// <summary>
			/// Holds upper distance in x, lateral in y and lower in z. The reference is readonly,
			/// so the setters change the components in place.
			/// </summary>
			private readonly Vector3 distances = null;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor with given arguments.
		/// </summary>
		/// <param name="distances"></param>
		public OpeningDistance (Vector3 distances) : base () {
			// Builds its own Vector3 rather than keeping the caller's reference.
			this.distances = new Vector3 (distances);
		}

		public OpeningDistance (OpeningDistance openingDistances) {
			// Passes upper, lateral and lower in that order, so the copy keeps the same x/y/z
			// mapping. A null argument throws NullReferenceException.
			this.distances = new Vector3 (openingDistances.UpperDistance, openingDistances.LateralDistance, openingDistances.LowerDistance);
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected OpeningDistance (SerializationInfo info, StreamingContext context) {
			// If the stored value is not a Vector3, "as" yields null, and the first property
			// access then throws.
			this.distances = info.GetValue ("distances", typeof (Vector3)) as Vector3;
		}

		/// <summary>
		/// Stores the Class as object data in a SerializationInfo object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData (SerializationInfo info, StreamingContext context) {
			info.AddValue ("distances", this.distances);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The upper distance between opening and Field
		/// </summary>
		public double UpperDistance {
			get {
				return this.distances.x;
			}
			set {
				this.distances.x = value;
			}
		}

		/// <summary>
		/// The lateral distance between opening and Field
		/// </summary>
		public double LateralDistance {
			get {
				return this.distances.y;
			}
			set {
				this.distances.y = value;
			}
		}

		/// <summary>
		/// The lower distance between opening and Field
		/// </summary>
		public double LowerDistance {
			get {
				return this.distances.z;
			}
			set {
				this.distances.z = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Field of Digger Grid
	/// </summary>
	[Serializable, ClassVersion (1)]
	public class TimberGridField : BaseGridField {

		#region Private Constants

		private const int CurrentVersion = 1;

		#endregion

		#region Private Variables

		private bool isOpeningField;
		private Guid openingGuid = Guid.Empty;
		private Poly2 openingPoly = new Poly2 ();
		private double lowerOpeningWidth;
		private double upperOpeningWidth;
		private double minStudPosYUpper;
		private double minStudPosYLower;

		private bool behindOpeningField;
		private bool isLastOpeningHigher;

		private BaseList<double> spacingStuds;
		private BaseList<Guid> additionalBeams;
		private OpeningDistance openingDistances;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Constructor with given arguments.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="fieldCenter"></param>
		/// <param name="indexX"></param>
		/// <param name="indexY"></param>
		/// <param name="openingDistance"></param>
		public TimberGridField (double width, double height, Vector3 fieldCenter, int indexX, int indexY, Vector3 openingDistance) : base (width, height, fieldCenter, indexX, indexY) {
			this.spacingStuds = new BaseList<double> ();
			this.additionalBeams = new BaseList<Guid> ();
			// The opening distance vector is wrapped in a new OpeningDistance, with x as upper, y
			// as lateral and z as lower.
			this.openingDistances = new OpeningDistance (openingDistance);
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source"></param>
		public TimberGridField (TimberGridField source) : base (source) {
			// The base constructor copies the base grid state first. CopyValuesTo then fills the
			// timber fields, giving the clone new list, poly and distance instances rather than
			// the source's references.
			source.CopyValuesTo (this);
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TimberGridField (SerializationInfo info, StreamingContext context) : base (info, context) {
			// Reading stops at the first key that is missing or has the wrong type. Fields read
			// before it keep their stored values, later ones keep their initializers, and the
			// catch gives spacingStuds and additionalBeams an empty list when they were not read.
			try {
				this.isOpeningField = info.GetBoolean ("isOpeningField");
				this.openingPoly = (Poly2)info.GetValue ("openingPoly", typeof (Poly2));
				this.spacingStuds = (BaseList<double>)info.GetValue ("spacingStuds", typeof (BaseList<double>));

				this.openingGuid = (Guid)info.GetValue ("openingGuid", typeof (Guid));
				this.openingDistances = (OpeningDistance)info.GetValue ("openingDistances", typeof (OpeningDistance));
				this.additionalBeams = (BaseList<Guid>)info.GetValue ("additionalBeams", typeof (BaseList<Guid>));

				this.behindOpeningField = info.GetBoolean ("beOpeningField");
				this.lowerOpeningWidth = info.GetDouble ("lowerOpeningWidth");
				// The keys "openingWidth" and "minStudPosX" hold upperOpeningWidth and
				// minStudPosYUpper. The key strings must stay identical to those in GetObjectData,
				// or saved fields no longer load.
				this.upperOpeningWidth = info.GetDouble ("openingWidth");
				this.minStudPosYUpper = info.GetDouble ("minStudPosX");
				this.isLastOpeningHigher = info.GetBoolean ("isLastOpeningHigher");
				this.minStudPosYLower = info.GetDouble ("minStudPosYLower");
				this.IsLastOpeningIsLower = info.GetBoolean ("IsLastOpeningIsLower");
				this.StudOffset = info.GetDouble("StudOffset");

			} catch {
				if (this.spacingStuds == null)
					this.spacingStuds = new BaseList<double> ();
				if (this.additionalBeams == null)
					this.additionalBeams = new BaseList<Guid> ();
			}
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Stores the Class as object data in a SerializationInfo object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData (SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);

			// Every key written here is read back by the deserialization constructor. Adding a key
			// means adding the matching read there, inside the try block.
			info.AddValue ("isOpeningField", this.isOpeningField);
			info.AddValue ("openingWidth", this.upperOpeningWidth);
			info.AddValue ("lowerOpeningWidth", this.lowerOpeningWidth);
			info.AddValue ("minStudPosX", this.minStudPosYUpper);
			info.AddValue ("minStudPosYLower", this.minStudPosYLower);
			info.AddValue ("beOpeningField", this.behindOpeningField);
			info.AddValue ("isLastOpeningHigher", this.isLastOpeningHigher);
			info.AddValue("IsLastOpeningIsLower", this.IsLastOpeningIsLower);

			info.AddValue ("openingPoly", this.openingPoly);
			info.AddValue ("spacingStuds", this.spacingStuds);
			info.AddValue ("openingGuid", this.openingGuid);
			info.AddValue ("openingDistances", this.openingDistances);
			info.AddValue ("additionalBeams", this.additionalBeams);
			info.AddValue ("StudOffset", this.StudOffset);
		}

		/// <summary>
		/// Copy the values of this to the destination entity.
		/// </summary>
		/// <param name="destination"></param>
		public virtual void CopyValuesTo (TimberGridField destination) {
			if (destination == null)
				throw new BaseArgumentNullException ("destination");
			// Copying onto itself is skipped.
			if (destination == this)
				return;

			this.CopyMyValuesIn (destination);
		}

		/// <summary>
		/// Copy my values to the destination.
		/// </summary>
		/// <param name="destination"></param>
		private void CopyMyValuesIn (TimberGridField destination) {
			destination.isOpeningField = this.isOpeningField;
			destination.behindOpeningField = this.behindOpeningField;
			destination.IsLastOpeningIsLower = this.IsLastOpeningIsLower;
			destination.lowerOpeningWidth = this.lowerOpeningWidth;
			destination.upperOpeningWidth = this.upperOpeningWidth;
			destination.isLastOpeningHigher = this.isLastOpeningHigher;
			destination.minStudPosYUpper = this.minStudPosYUpper;
			destination.minStudPosYLower = this.minStudPosYLower;
			destination.spacingStuds = new BaseList<double> (this.spacingStuds);
			destination.openingPoly = new Poly2 (this.openingPoly);
			destination.openingGuid = this.openingGuid;
			destination.openingDistances = new OpeningDistance (this.openingDistances);
			destination.additionalBeams = new BaseList<Guid> (this.additionalBeams);
			destination.StudOffset = this.StudOffset;
		}

		/// <summary>
		/// Copy the values of the given source to this.
		/// </summary>
		/// <param name="source"></param>
		public virtual void CopyValuesFrom (TimberGridField source) {
			if (source == null)
				throw new BaseArgumentNullException ("source");
			// A field copied from itself is left unchanged.
			if (source == this)
				return;

			source.CopyValuesTo (this);
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone () {
			// Goes through the copy constructor, so the clone owns its own collections and opening
			// data.
			return new TimberGridField (this);
		}

		#endregion

		#region Public Properties

		internal bool IsOpeningField {
			get {
				return this.isOpeningField;
			}
			set {
				this.isOpeningField = value;
			}
		}

		/// <summary>
		/// Backed by behindOpeningField and saved under the key "beOpeningField".
		/// </summary>
		internal bool BehindOpeningField {
			get {
				return this.behindOpeningField;
			}
			set {
				this.behindOpeningField = value;
			}
		}

		internal bool IsLastOpeningHigher {
			get {
				return this.isLastOpeningHigher;
			}
			set {
				this.isLastOpeningHigher = value;
			}
		}

		/// <summary>
		/// The opening width.
		/// </summary>
		internal double UpperOpeningWidth {
			get {
				return this.upperOpeningWidth;
			}
			set {
				this.upperOpeningWidth = value;
			}
		}

		/// <summary>
		///	The lower opening width.
		/// </summary>
		internal double LowerOpeningWidth {
			get {
				return this.lowerOpeningWidth;
			}
			set {
				this.lowerOpeningWidth = value;
			}
		}

		/// <summary>
		///	The upper most position of the stud
		/// </summary>
		internal double MinStudPosYUpper {
			get {
				return this.minStudPosYUpper;
			}
			set {
				this.minStudPosYUpper = value;
			}
		}

		/// <summary>
		///	The lower most position of the stud
		/// </summary>
		internal double MinStudPosYLower {
			get {
				return this.minStudPosYLower;
			}
			set {
				this.minStudPosYLower = value;
			}
		}

		/// <summary>
		/// List of Spacing Studs x - Values
		/// </summary>
		internal BaseList<double> SpacingStuds {
			get {
				return spacingStuds;
			}
			set {
				spacingStuds = value;
			}
		}

		/// <summary>
		/// List of additional beames guid
		/// </summary>
		public BaseList<Guid> AdditionalBeams {
			get {
				return additionalBeams;
			}
			set {
				additionalBeams = value;
			}
		}

		/// <summary>
		/// Opening Poly pos to neighbour.
		/// </summary>
		public Poly2 OpeningPoly {
			get {
				return openingPoly;
			}
			set {
				openingPoly = value;
			}
		}

		/// <summary>
		/// The distances to the opening margin.
		/// </summary>
		public OpeningDistance OpeningDistances {
			get {
				return openingDistances;
			}
			set {
				openingDistances = value;
			}
		}

		public Guid OpeningGuid {
			get {
				return openingGuid;
			}
			set {
				openingGuid = value;
			}
		}

		/// <summary>
		/// Not written by GetObjectData and not copied, so a loaded or cloned field starts with
		/// false.
		/// </summary>
		public bool ToBeRemoved { get; set; }

		/// <summary>
		/// Readable outside the assembly, but only settable inside it. It is saved under the key
		/// "IsLastOpeningIsLower".
		/// </summary>
		public bool IsLastOpeningIsLower { get; internal set; }

		internal double StudOffset { get; set; }

		#endregion
	}
}
