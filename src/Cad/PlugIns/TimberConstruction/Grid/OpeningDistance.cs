using System;
using System.Linq;
using System.Runtime.Serialization;

using Cad.CyMath;
using Cad.CyAEC.Elements;
using Cad.CyUtil.Attributes;

namespace Cad.PlugIns.TimberConstruction.Grid {
	/// <summary>
	/// Contains all informations about the distances of each frame side of an opening
	/// </summary>
	[Serializable, ClassVersion(VERSION)]
	public class OpeningDistance : ISerializable {
		
		#region Fields

		/// <summary>
		/// Contains all informations about the distances of each frame side of an opening
		/// upper = x, lateral = y, lower = z
		/// </summary>
		readonly Vector3 distances;
		/// <summary>
		/// The current <see cref="OpeningDistance"/>'s version
		/// </summary>
		const int VERSION = 1;

		#endregion Fields

		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OpeningDistance"/> class
		/// </summary>
		/// <param name="distances">Contains all informations about the distances of each frame side of an opening</param>
		public OpeningDistance(Vector3 distances) {
			// The vector is copied, so later changes to the caller's vector do not reach this
			// instance.
			this.distances = new Vector3(distances);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpeningDistance"/> class
		/// </summary>
		/// <param name="openingDistances">The opening distance containing all informations to initialize this <see cref="OpeningDistance"/></param>
		public OpeningDistance(OpeningDistance openingDistances) {
			// Built from the three values rather than sharing the other instance's vector, so
			// setting a distance on one copy leaves the other unchanged.
			this.distances = new Vector3(openingDistances.UpperDistance, openingDistances.LateralDistance, openingDistances.LowerDistance);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpeningDistance"/> class from a previously serialized <see cref="SerializationInfo"/>
		/// </summary>
		/// <param name="info">The serialized <see cref="SerializationInfo"/></param>
		/// <param name="context">The <see cref="StreamingContext"/></param>
		protected OpeningDistance(SerializationInfo info, StreamingContext context) {
			// Reads back the single "distances" entry written by GetObjectData; both must use the
			// same key.
			this.distances = info.GetValue("distances", typeof(Vector3)) as Vector3;
		}

		#endregion Constructors

		#region Cloning

		/// <summary>
		/// Adds this <see cref="OpeningDistance"/> to the <see cref="SerializationInfo"/> that will receive it
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/></param>
		/// <param name="context">The <see cref="StreamingContext"/></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("distances", this.distances);
		}

		#endregion Cloning

		#region Methods
		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets or sets the distance of each opening frame side (x-direction)
		/// </summary>
		public double UpperDistance {
			get {
				return distances.x;
			}
			set {
				// Writes straight into the stored vector; the field is readonly only as a
				// reference, so its components can still change.
				this.distances.x = value;
			}
		}

		/// <summary>
		/// Gets or sets the distance of each opening frame side (y-direction)
		/// </summary>
		public double LateralDistance {
			get {
				return distances.y;
			}
			set {
				this.distances.y = value;
			}
		}

		/// <summary>
		/// Gets or sets the distance of each opening frame side (z-direction)
		/// </summary>
		public double LowerDistance {
			get {
				return distances.z;
			}
			set {
				this.distances.z = value;
			}
		}
		#endregion Properties
	}
}
