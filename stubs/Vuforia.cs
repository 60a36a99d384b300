// Plain stand-in for the Vuforia AR SDK, written from this project's calls: no camera or image
// recognition; the host sets an image target's tracking status.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName;
        Status status;
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

        // The host's call: the target's new status, told to every handler.
        public void SetStatus(Status newStatus)
        {
            Status previous = status;
            status = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class VuforiaBehaviour : MonoBehaviour
    {
        public static VuforiaBehaviour Instance { get; private set; }
        Action startedCallbacks;
        Action<bool> pauseCallbacks;

        void Awake() { Instance = this; }

        void Start()
        {
            if (startedCallbacks != null)
                startedCallbacks();
        }

        public void RegisterVuforiaStartedCallback(Action callback) { startedCallbacks += callback; }
        /// <summary>
        /// These callbacks are stored but never called in this stub, while Vuforia calls them when
        /// the app pauses or resumes.
        /// </summary>
        public void RegisterOnPauseCallback(Action<bool> callback) { pauseCallbacks += callback; }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();
        public FocusMode focusMode { get; private set; }

        /// <summary>
        /// This always accepts the mode, while Vuforia returns false when the camera does not
        /// support it.
        /// </summary>
        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            return true;
        }
    }
}
