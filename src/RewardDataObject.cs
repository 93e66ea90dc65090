/*
 * The result of granting a reward: one text per item, and the heroes converted to souls.
 */
using System.Collections.Generic;

public class RewardDataObject {
	public List<string> itemTexts = new List<string>();
	public List<Hero> convertedHeroSoulList = new List<Hero>();
}
