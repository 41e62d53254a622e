/*
 * Opens, finds and closes panels by type, masks what lies under a panel and exposes the UI camera.
 */
using UnityEngine;

namespace PririTo
{
    public interface IUIManager
    {
        T Add<T>() where T : UIObject, new();
        T Get<T>() where T : UIObject;
        void Close<T>(bool destroy = true) where T : UIObject;
        void AddMask(UIObject o);
        void CloseMask(UIObject o);
        Camera GetUICam();
    }
}
