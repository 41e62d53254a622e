/*
 * Tutorial manager that passes the save manager to its base and defines no tutorials.
 */
using PririTo;
using DG.Tweening;
using UnityEngine;

public class ColorShootTutorialManager : TutorialManager
{
	public ColorShootTutorialManager(ISaveManager mgr) : base(mgr)
	{
	}

	public override void InitTutorials()
	{
		
	}
}
