/*
 * Two fill choices, FromA and FromB, stored in one byte.
 */
namespace GarraDor {
	public enum Fill : byte {
		FromA, FromB
	}
}
