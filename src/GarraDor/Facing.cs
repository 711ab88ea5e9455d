/*
 * Three facing values, North, South and Both, stored as bytes.
 */
namespace GarraDor {
	public enum Facing : byte {
		North, South, Both
	}
}
