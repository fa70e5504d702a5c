/*
 * Opens views named by ViewCriteria codes. The code WebBrowser navigates to the Url parameter, and
 * any other non-empty code opens, as a dialog, the form type that FormBaseContainer maps it to.
 * HideView closes an open dialog. Otherwise it navigates to the previous history location, or to
 * the base URI when there is none.
 */
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Services;

using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.WasmClient.Components;

public class ViewService : IViewService
{
    private readonly NavigationManager _navigationManager;
    private readonly IBrowsingHistory _browsingHistory;
    private readonly FormBaseContainer _formBaseContainer;
    private readonly DialogBoxHandler _dialogBoxHandler;

    public ViewService(NavigationManager navigationManager, IBrowsingHistory browsingHistory,
        FormBaseContainer formBaseContainer, DialogBoxHandler dialogBoxHandler)
    {
        _navigationManager = navigationManager;
        _browsingHistory = browsingHistory;
        _formBaseContainer = formBaseContainer;
        _dialogBoxHandler = dialogBoxHandler;
    }

    public async Task ShowView(ViewCriteria criteria)
    {
        await this.ShowView<object>(criteria);
    }

    public async Task<T> ShowView<T>(ViewCriteria criteria)
    {
        object result = null;
        switch (criteria.Code)
        {
            case "WebBrowser":
                // Navigation produces no result, so the caller gets default(T).
                _navigationManager.NavigateTo((string)criteria.Parameters["Url"], false);
                break;
            // A null or empty code matches no case, so nothing opens and the default is returned.
            case string s when s.Length > 0:
                result = await _dialogBoxHandler.ShowDialogAsync(_formBaseContainer.GetFormBaseType(criteria.Code), criteria.Parameters);
                break;
        }

        // A result of another type also becomes the default. For example, ShowView<int> with a
        // string result returns 0.
        return result is T r ? r : default;
    }

    public bool CanShowView(ViewCriteria criteria)
    {
        // Null criteria yield false through the null-conditional. WebBrowser additionally requires
        // a Url parameter that is a well-formed string URI.
        return criteria?.Code switch
        {
            "WebBrowser" => criteria.Parameters.TryGetValue("Url", out var url) && Uri.IsWellFormedUriString(url as string, UriKind.RelativeOrAbsolute),
            string s when s.Length > 0 => _formBaseContainer.GetFormBaseType(criteria.Code) != null,
            _ => false
        };
    }

    public Task HideView()
    {
        if (_dialogBoxHandler.IsDialogOpen)
        {
            _dialogBoxHandler.HideDialog();
            return Task.CompletedTask;
        }

        return ShowView(new ViewCriteria("WebBrowser?Url=" + (_browsingHistory.GetPreviousLocation() ?? _navigationManager.BaseUri)));
    }

    public void SetResult(object result)
    {
        _dialogBoxHandler.SetResult(result);
    }
}
