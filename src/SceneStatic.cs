/*
 * Switches to S1_GameScene through Mgr.sceneMgr, passing the callback on.
 */
using System;
using System.Collections.Generic;

public class SceneStatic
{
	public static void ChangeScene1(Action cb)
	{
		var d = new SceneData();
		d.sceneNames = new List<string>{"S1_GameScene"} ;
		Mgr.sceneMgr.ChangeScene(d, null, cb);
	}
}
