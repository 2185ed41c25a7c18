// Stand-in for UnityEngine.Matrix4x4: the engine's 4x4 transform matrix value type (column vectors, m<row><column>), with its real maths.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// This stub has only part of the engine's struct. Static builders such as Scale, Translate,
	/// Rotate, Ortho, Perspective and LookAt are absent. So are members such as transpose,
	/// rotation, lossyScale, isIdentity, SetColumn, SetRow, SetTRS and TransformPlane. Code that
	/// calls any of them will not build against this stub.
	/// </summary>
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x; m01 = column1.x; m02 = column2.x; m03 = column3.x;
			m10 = column0.y; m11 = column1.y; m12 = column2.y; m13 = column3.y;
			m20 = column0.z; m21 = column1.z; m22 = column2.z; m23 = column3.z;
			m30 = column0.w; m31 = column1.w; m32 = column2.w; m33 = column3.w;
		}

		/// <summary>Element at the given row and column.</summary>
		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>Element by index in column order (0..3 is the first column).</summary>
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				var m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public Vector4 GetRow(int index)
		{
			return new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);
		}

		/// <summary>Translation, rotation and scaling: a point is scaled, then rotated, then moved.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * new Vector3(s.x, 0f, 0f);
			Vector3 up = q * new Vector3(0f, s.y, 0f);
			Vector3 forward = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(
				new Vector4(right.x, right.y, right.z, 0f),
				new Vector4(up.x, up.y, up.z, 0f),
				new Vector4(forward.x, forward.y, forward.z, 0f),
				new Vector4(pos.x, pos.y, pos.z, 1f));
		}

		/// <summary>Any matrix, projective ones too; a point divided by w.</summary>
		public Vector3 MultiplyPoint(Vector3 point)
		{
			float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
			float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
			float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
			float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		/// <summary>A point through an affine matrix (the bottom row is ignored).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}

		/// <summary>A direction: rotated and scaled, not moved.</summary>
		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(
				m00 * vector.x + m01 * vector.y + m02 * vector.z,
				m10 * vector.x + m11 * vector.y + m12 * vector.z,
				m20 * vector.x + m21 * vector.y + m22 * vector.z);
		}

		public float determinant
		{
			get
			{
				float s0 = m00 * m11 - m10 * m01, s1 = m00 * m12 - m10 * m02, s2 = m00 * m13 - m10 * m03;
				float s3 = m01 * m12 - m11 * m02, s4 = m01 * m13 - m11 * m03, s5 = m02 * m13 - m12 * m03;
				float c5 = m22 * m33 - m32 * m23, c4 = m21 * m33 - m31 * m23, c3 = m21 * m32 - m31 * m22;
				float c2 = m20 * m33 - m30 * m23, c1 = m20 * m32 - m30 * m22, c0 = m20 * m31 - m30 * m21;
				return s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
			}
		}

		/// <summary>The inverse matrix, or the zero matrix when there is none.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				// Cofactors through 2x2 sub-determinants of the top two and bottom two rows.
				float s0 = m00 * m11 - m10 * m01, s1 = m00 * m12 - m10 * m02, s2 = m00 * m13 - m10 * m03;
				float s3 = m01 * m12 - m11 * m02, s4 = m01 * m13 - m11 * m03, s5 = m02 * m13 - m12 * m03;
				float c5 = m22 * m33 - m32 * m23, c4 = m21 * m33 - m31 * m23, c3 = m21 * m32 - m31 * m22;
				float c2 = m20 * m33 - m30 * m23, c1 = m20 * m32 - m30 * m22, c0 = m20 * m31 - m30 * m21;
				float det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
				if (det == 0f || float.IsNaN(det))
					return zero;
				float inv = 1f / det;
				var r = new Matrix4x4();
				r.m00 = (m11 * c5 - m12 * c4 + m13 * c3) * inv;
				r.m01 = (-m01 * c5 + m02 * c4 - m03 * c3) * inv;
				r.m02 = (m31 * s5 - m32 * s4 + m33 * s3) * inv;
				r.m03 = (-m21 * s5 + m22 * s4 - m23 * s3) * inv;
				r.m10 = (-m10 * c5 + m12 * c2 - m13 * c1) * inv;
				r.m11 = (m00 * c5 - m02 * c2 + m03 * c1) * inv;
				r.m12 = (-m30 * s5 + m32 * s2 - m33 * s1) * inv;
				r.m13 = (m20 * s5 - m22 * s2 + m23 * s1) * inv;
				r.m20 = (m10 * c4 - m11 * c2 + m13 * c0) * inv;
				r.m21 = (-m00 * c4 + m01 * c2 - m03 * c0) * inv;
				r.m22 = (m30 * s4 - m31 * s2 + m33 * s0) * inv;
				r.m23 = (-m20 * s4 + m21 * s2 - m23 * s0) * inv;
				r.m30 = (-m10 * c3 + m11 * c1 - m12 * c0) * inv;
				r.m31 = (m00 * c3 - m01 * c1 + m02 * c0) * inv;
				r.m32 = (-m30 * s3 + m31 * s1 - m32 * s0) * inv;
				r.m33 = (m20 * s3 - m21 * s1 + m22 * s0) * inv;
				return r;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			var r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					r[row, column] = lhs[row, 0] * rhs[0, column] + lhs[row, 1] * rhs[1, column]
						+ lhs[row, 2] * rhs[2, column] + lhs[row, 3] * rhs[3, column];
				}
			}
			return r;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 vector)
		{
			return new Vector4(
				lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w,
				lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w,
				lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w,
				lhs.m30 * vector.x + lhs.m31 * vector.y + lhs.m32 * vector.z + lhs.m33 * vector.w);
		}

		public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return lhs.GetColumn(0) == rhs.GetColumn(0) && lhs.GetColumn(1) == rhs.GetColumn(1)
				&& lhs.GetColumn(2) == rhs.GetColumn(2) && lhs.GetColumn(3) == rhs.GetColumn(3);
		}

		public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs) { return !(lhs == rhs); }

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
			{
				if (!this[i].Equals(other[i]))
					return false;
			}
			return true;
		}

		public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		public override string ToString()
		{
			var text = new System.Text.StringBuilder();
			for (int row = 0; row < 4; row++)
			{
				text.AppendFormat(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n",
					this[row, 0], this[row, 1], this[row, 2], this[row, 3]);
			}
			return text.ToString();
		}
	}
}
