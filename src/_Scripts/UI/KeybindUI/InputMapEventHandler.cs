/*
 * Wires Rewired's InputMapper to the key-binding screen. While the mapper polls for a new key the
 * polling popup is open and counts down the seconds left. A new binding is saved and the bindings
 * are drawn again. When polling stops (bound, timed out or canceled) the popup closes and the UI
 * controls, which the row turned off to poll, come back. The mapper outlives this screen, so the
 * handlers come off it when the screen is destroyed.
 */
using System;
using Rewired;
using UnityEngine;

namespace _Scripts.UI.KeybindUI
{
    public class InputMapEventHandler : MonoBehaviour
    {
        private const string UICategory = "UI";

        private KeyPollingUI _keyPollingUI;
        private bool _isPolling;
        private Action<InputMapper.StartedEventData> _onStarted;
        private Action<InputMapper.InputMappedEventData> _onInputMapped;
        private Action<InputMapper.StoppedEventData> _onStopped;

        public void BindEventHandlers(KeyPollingUI keyPollingUI, KeyBindDisplay keyBindDisplay,
            KeyBindPlayerPrefs keyBindPlayerPrefs)
        {
            UnbindEventHandlers();
            _keyPollingUI = keyPollingUI;

            _onStarted = (data) =>
            {
                _isPolling = true;
                keyPollingUI.Open();
                ShowTimeRemaining();
            };

            _onInputMapped = (data) =>
            {
                ReInput.userDataStore.Save();
                keyBindDisplay.Redraw(keyBindPlayerPrefs.Load(ReInput.players.GetPlayer(0)));
            };

            _onStopped = (data) =>
            {
                _isPolling = false;
                keyPollingUI.Close();
                ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, UICategory);
            };

            InputMapper.Default.StartedEvent += _onStarted;
            InputMapper.Default.InputMappedEvent += _onInputMapped;
            InputMapper.Default.StoppedEvent += _onStopped;
        }

        private void Update()
        {
            if (_isPolling)
            {
                ShowTimeRemaining();
            }
        }

        private void OnDestroy()
        {
            UnbindEventHandlers();
        }

        private void UnbindEventHandlers()
        {
            InputMapper.Default.StartedEvent -= _onStarted;
            InputMapper.Default.InputMappedEvent -= _onInputMapped;
            InputMapper.Default.StoppedEvent -= _onStopped;
        }

        private void ShowTimeRemaining()
        {
            _keyPollingUI.SetText(Mathf.CeilToInt(InputMapper.Default.timeRemaining).ToString());
        }
    }
}
