/*
 * Switches scenes, reporting progress as a fraction and calling back when finished.
 */
using System;

namespace PririTo
{
    public interface ISceneManager
    {
        void ChangeScene(SceneData data, Action<float> progressCb, Action cb);
    }
}
