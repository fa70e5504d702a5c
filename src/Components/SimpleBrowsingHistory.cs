/*
 * Keeps the current location and the one before it, updated from NavigationManager location
 * changes and from explicit pushes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace JalreZa.WasmClient.Components
{
    public class SimpleBrowsingHistory : IBrowsingHistory
    {
        private string? _previousLocation;
        private string? _currentLocation;
        private readonly NavigationManager _navigationManager;

        public SimpleBrowsingHistory(NavigationManager navigationManager)
        {
            _navigationManager = navigationManager;

            _navigationManager.LocationChanged += UpdateHistory;
        }

        public void PushLocation(string uri)
        {
            _previousLocation = _currentLocation;
            _currentLocation = uri;
        }

        /// <summary>
        /// Empty until the first push or navigation.
        /// </summary>
        public bool IsEmpty()
        {
            return _currentLocation == null;
        }

        /// <summary>
        /// Skips a location that equals the current one, so a repeated notification, for example
        /// after a PushLocation of the same URI, does not overwrite the previous location with the
        /// current one.
        /// </summary>
        private void UpdateHistory(object? sender, LocationChangedEventArgs e)
        {
            if (e.Location == _currentLocation)
                return;

            PushLocation(e.Location);
        }

        public string? GetPreviousLocation() => _previousLocation;
    }
}
