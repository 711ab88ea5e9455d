/*
 * Three difficulty levels, Easy, Medium and Hard, in that order.
 */
namespace OBNOREX {

	public enum Difficulty {
		Easy, Medium, Hard
	}
}
