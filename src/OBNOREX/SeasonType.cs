/*
 * Four season values: Spring, Summer, Autumn and Winter.
 */
namespace OBNOREX {
	public enum SeasonType {
		Spring, Summer, Autumn, Winter
	}
}
