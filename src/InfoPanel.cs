using System;
using UnityEngine;

/// <summary>
/// The HUD of a chapter run, as the chapter code drives it.
/// </summary>
public interface InfoPanel
{
    void RegistClickToContinue(Action cb);
    void ShowContinueButton(bool flag);
    void SetTotalScoreAndCoin(long totalCoin, long totalScore);
    void ShowSkillUI(string name, float duration);
    void RefreshProgress(float progress);
    void ChangeProgressType();
    void RefreshRewardTime(float t);
    Vector3 GetSpriteFlyToPos(Transform effLayer);
    void ShowWarnningTip(eChapterType type, Action cb);
    void SetCoin(long v);
    void HideScoreText();
    GameObject GetInfoArea();
    void ShakeCoin();
    void SetHighestScore(long n);
}
