/*
 * Renders toolbar content that a page hands over together with a CommandManager, and re-renders
 * whenever that manager raises RequerySuggested so command states stay current. Any navigation
 * clears the content and detaches the manager, so each page has to supply its items again.
 */
using JalreZa.Client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;


namespace JalreZa.WasmClient.Components
{
    public class MainToolbarBase : ComponentBase, IDisposable
    {
        private CommandManager? CommandManager;

        [Parameter]
        public string? CssClass { get; set; }
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected bool Visible;


        [Inject]
        private NavigationManager NavigationManager { get; set; }


        protected override void OnInitialized()
        {
            base.OnInitialized();

            NavigationManager.LocationChanged += NavigationManager_LocationChanged;
        }

        /// <summary>
        /// Subscribes to the new manager, unsubscribes from the previous one and re-renders.
        /// Passing null for the items hides the toolbar.
        /// </summary>
        public void SetToolbarItems(RenderFragment toolbarItems, CommandManager commandManager)
        {
            var oldCommandManager = CommandManager;
            CommandManager = commandManager;

            ChildContent = toolbarItems;
            Visible = toolbarItems != null;
            AddEventHooks(commandManager);
            RemoveEventHooks(oldCommandManager);
            StateHasChanged();
        }

        private void AddEventHooks(CommandManager? commandManager)
        {
            if (commandManager != null)
            {
                commandManager.RequerySuggested += CommandManager_RequerySuggested;
            }
        }

        private void RemoveEventHooks(CommandManager? commandManager)
        {
            if (commandManager != null)
            {
                commandManager.RequerySuggested -= CommandManager_RequerySuggested;
            }
        }

        private void CommandManager_RequerySuggested(object? sender, EventArgs e)
        {
            StateHasChanged();
        }

        private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            // Clearing with nulls hides the toolbar and drops the subscription to the previous
            // page's manager.
            SetToolbarItems(null, null);
        }

        /// <summary>
        /// Removes both subscriptions so neither the navigation manager nor the command manager
        /// keeps calling into a disposed component.
        /// </summary>
        public void Dispose()
        {
            NavigationManager.LocationChanged -= NavigationManager_LocationChanged;
            RemoveEventHooks(CommandManager);
        }
    }
}
