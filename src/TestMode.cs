/*
 * On Start, registers Lunar Console actions that add 1005 coins, increment the watched reward
 * video count and advance the chapter id. Each goes through SaveStatic, so the usual clamping,
 * saving and events apply.
 */
using System;
using DG.Tweening;
using LunarConsolePlugin;
using UnityEngine;

public class TestMode : MonoBehaviour
{
	
	private static Action OnUnregisteredVar;
	private static Action OnRegisteredVar;
	private static Action PauseCalled;
	
	
	private void Start()
	{
		LunarConsole.RegisterAction($"Add 1005 Coin", () =>
		{
			SaveStatic.IncreaseCoin(1005);
		});
		
		LunarConsole.RegisterAction("Add AD", () =>
		{
			SaveStatic.SetRewardVideoWatchedNum(SaveStatic.GetRewardVideoWatchedNum() + 1);
		} );
		
		
		LunarConsole.RegisterAction("Pass Level", () =>
		{
			SaveStatic.SetCurrentChapterId(SaveStatic.GetCurrentChapterId() + 1);
		} );
		
	}

}
