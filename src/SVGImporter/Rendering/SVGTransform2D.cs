/*
 * Holds a 2D transform made of a position, a rotation in degrees about Z and a scale. It can build
 * a Unity 4x4 TRS matrix from these values and recover them from a matrix. Setters skip assignment
 * when the value is unchanged. Compare uses Unity's Vector2 equality, which allows tiny
 * differences, but exact equality for rotation.
 */
using System;
using UnityEngine;

namespace SVGImporter.Rendering
{
	[Serializable]
	public class SVGTransform2D : ICloneable
	{
		[SerializeField]
		protected Vector2 _position;

		[SerializeField]
		protected float _rotation;

		[SerializeField]
		protected Vector2 _scale = Vector2.one;

		public SVGTransform2D ()
		{
			this._position = Vector2.zero;
			this._rotation = 0f;
			this._scale = Vector2.one;
		}

		public SVGTransform2D (Vector2 position, float rotation, Vector2 scale)
		{
			this._position = position;
			this._rotation = rotation;
			this._scale = scale;
		}

		/// <summary>
		/// The field initializer sets scale to one first, so a null source leaves position zero,
		/// rotation zero and scale one.
		/// </summary>
		public SVGTransform2D (SVGTransform2D transform)
		{
			this.SetTransform (transform);
		}

		[HideInInspector]
		public Vector2 position {
			get {
				return this._position;
			}
			set {
				if (this._position == value) {
					return;
				}
				this._position = value;
			}
		}

		public float rotation {
			get {
				return this._rotation;
			}
			set {
				if (this._rotation == value) {
					return;
				}
				this._rotation = value;
			}
		}

		public Vector2 scale {
			get {
				return this._scale;
			}
			set {
				if (this._scale == value) {
					return;
				}
				this._scale = value;
			}
		}
			
		public Matrix4x4 matrix {
			get {
				// Z translation stays 0 and Z scale stays 1, so the matrix only acts in the XY
				// plane.
				return Matrix4x4.TRS (new Vector3 (this._position.x, this._position.y, 0), Quaternion.Euler (0, 0, this._rotation), new Vector3 (this._scale.x, this._scale.y, 1));
			}
		}

		public object Clone ()
		{
			return new SVGTransform2D(this._position, this._rotation, this._scale);
		}

		public void SetTransform(SVGTransform2D transform)
		{
			if (transform == null) {
				return;
			}
			this._position = transform._position;
			this._rotation = transform._rotation;
			this._scale = transform._scale;
		}

		public void Reset()
		{
			this._position = Vector2.zero;
			this._rotation = 0f;
			this._scale = Vector2.one;
		}

		public void TRS(Vector2 position, float rotation, Vector2 scale)
		{
			this._position = position;
			this._rotation = rotation;
			this._scale = scale;
		}

		public bool Compare(SVGTransform2D transform) {
			if (transform == null) {
				return false;
			}
			return this._position == transform._position && this._rotation == transform._rotation && this._scale == transform._scale;
		}
			
		/// <summary>
		/// Position comes from column 3, scale from the XY lengths of columns 0 and 1, and rotation
		/// from the Z angle of a look rotation (column 2 forward, column 1 up). E.g. rotation 90
		/// with scale (2,3) gives column 0 = (0,2) and scale x 2, and column 1 = (-3,0) and scale y
		/// 3.
		/// </summary>
		public static SVGTransform2D DecomposeMatrix (Matrix4x4 matrix)
		{
			return new SVGTransform2D (new Vector2(matrix[0, 3], matrix[1, 3]), Quaternion.LookRotation (new Vector3(matrix[0, 2], matrix[1, 2], matrix[2, 2]), new Vector3(matrix[0, 1], matrix[1, 1], matrix[2, 1])).eulerAngles.z, new Vector2(new Vector2(matrix[0, 0], matrix[1, 0]).magnitude, new Vector2(matrix[0, 1], matrix[1, 1]).magnitude)); 
		}
	}
}
