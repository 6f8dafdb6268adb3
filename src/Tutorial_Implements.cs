/*
 * Empty TutorialStep subclasses that add no behaviour of their own and only give each step a
 * distinct type. The ExtraPointBonus, LetterMultiplierBonus and WordMultiplierBonus classes derive
 * from Tutorial_ThreeItems, which itself derives from TutorialStep, so all of them share its
 * behaviour unchanged.
 */
using UnityEngine;

public class Tutorial_ExtraPointBonus : Tutorial_ThreeItems
{
}

public class Tutorial_LetterMultiplierBonus : Tutorial_ThreeItems
{

}

public class Tutorial_ThreeItems : TutorialStep{}
public class Tutorial_WordMultiplierBonus : Tutorial_ThreeItems{}
public class Tutorial_ClearAllLinesExtraPoints : TutorialStep{}
public class Tutorial_ClearLinesGainBonuses : TutorialStep{}
public class Tutorial_ClearMoreLinesMoreBonuses : TutorialStep{}
public class Tutorial_TimeLeftTutorial : TutorialStep{}
public class Tutorial_ScrambledWord : TutorialStep{}
public class Tutorial_TapLettersCreateWord : TutorialStep{}
public class Tutorial_TapWordAreaClearWord : TutorialStep{}
public class Tutorial_TapClearClearWord : TutorialStep{}
public class Tutorial_TapSubmitSubmitWord : TutorialStep{}
public class Tutorial_TapPassGetADifferentWord : TutorialStep{}
