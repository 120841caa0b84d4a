/*
 * An immutable complex value held as a real and an imaginary double. It offers polar conversion,
 * rotation, and the arithmetic a signal path needs: complex addition, subtraction and
 * multiplication, plus scaling and division by a real. A double converts to it implicitly with a
 * zero imaginary part, so real operands can be mixed into complex expressions.
 */
using System;

namespace RALNOFEN.Mathematics
{
    /// <summary>A complex number of two doubles.</summary>
    public readonly struct Complex64 : IEquatable<Complex64>
    {
        public readonly double Real;
        public readonly double Imaginary;

        public Complex64(double real, double imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public double Magnitude => Math.Sqrt(Real * Real + Imaginary * Imaginary);
        /// <summary>
        /// Atan2 returns the angle in -pi..pi and copes with a zero real part; for 0 + 0i it
        /// returns 0.
        /// </summary>
        public double Phase => Math.Atan2(Imaginary, Real);
        /// <summary>The real part of this value rotated by the angle (radians).</summary>
        public double RealRotation(double angle) => Real * Math.Cos(angle) - Imaginary * Math.Sin(angle);

        /// <summary>
        /// This is the inverse of Magnitude and Phase: magnitude 2 at phase pi/2 gives about (0,
        /// 2), up to rounding in Cos.
        /// </summary>
        public static Complex64 FromPolarCoordinates(double magnitude, double phase) =>
            new Complex64(magnitude * Math.Cos(phase), magnitude * Math.Sin(phase));

        public static Complex64 operator +(Complex64 a, Complex64 b) => new Complex64(a.Real + b.Real, a.Imaginary + b.Imaginary);
        public static Complex64 operator -(Complex64 a, Complex64 b) => new Complex64(a.Real - b.Real, a.Imaginary - b.Imaginary);
        /// <summary>
        /// (a+bi)(c+di) = (ac-bd) + (ad+bc)i; for example, (1+2i)(3+4i) gives (-5, 10).
        /// </summary>
        public static Complex64 operator *(Complex64 a, Complex64 b) =>
            new Complex64(a.Real * b.Real - a.Imaginary * b.Imaginary, a.Real * b.Imaginary + a.Imaginary * b.Real);
        public static Complex64 operator *(Complex64 a, double b) => new Complex64(a.Real * b, a.Imaginary * b);
        public static Complex64 operator *(double a, Complex64 b) => b * a;
        /// <summary>
        /// Only division by a real is offered; dividing by 0 follows double rules and yields
        /// infinities or NaN rather than throwing.
        /// </summary>
        public static Complex64 operator /(Complex64 a, double b) => new Complex64(a.Real / b, a.Imaginary / b);
        public static implicit operator Complex64(double value) => new Complex64(value, 0.0);

        /// <summary>
        /// Both parts are compared exactly, so values that differ only by rounding are unequal, and
        /// a value with a NaN part is unequal to itself here.
        /// </summary>
        public bool Equals(Complex64 other) => Real == other.Real && Imaginary == other.Imaginary;
        public override bool Equals(object obj) => obj is Complex64 other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Real, Imaginary);
        public override string ToString() => $"({Real}, {Imaginary})";
    }
}
