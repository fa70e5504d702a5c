using JalreZa.Client.Components;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components
{
    /// <summary>
    /// This component represents a container for items that are placed in the main toolbar.
    /// </summary>
    public class MainToolbarItems : ComponentBase
    {
        /// <summary>
        /// Gets or sets the main toolbar that contains the specified items.
        /// </summary>
        [CascadingParameter]
        private MainToolbar MainToolbar { get; set; }

        /// <summary>
        /// Gets or sets the command manager that will contain the commands that will be associated with the items in this
        /// toolbar.
        /// </summary>
        [Parameter]
        public CommandManager CommandManager { get; set; }

        /// <summary>
        /// Gets or sets the child content of this component, which will be rendered inside the toolbar.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // Runs on every parameter change, so updated content or a new command manager replaces
            // the toolbar items each time.
            this.MainToolbar.SetToolbarItems(ChildContent, CommandManager);
        }
    }
}
