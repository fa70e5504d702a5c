/*
 * Renders its child content unchanged, and re-renders it whenever the bound command reports a
 * CanExecute change or the requery source raises its event, so children that read the command's
 * state stay current. Each parameter attaches its handler when assigned and detaches it when
 * replaced or on disposal, so each source carries at most one handler from this component.
 */
using System;
using System.Windows.Input;
using JalreZa.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public sealed class CommandContainer : ComponentBase, IDisposable
    {
    private ICommand _command;
    private IRequerySuggested _requerySuggested;

    [Parameter]
    public ICommand Command
        {
        get { return _command; }
        set
            {
            // Assigning the same instance again is skipped, so the handler is never added twice.
            // For a new instance the handler moves from the old instance to the new one, and null
            // on either side is ignored.
            if (!ReferenceEquals(_command, value))
                {
                AddEventHandlers(value);
                RemoveEventHandlers(_command);
                _command = value;
                }
            }
        }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public IRequerySuggested RequerySuggested
        {
        get { return _requerySuggested; }
        set
            {
            // Uses the same reference check and handler swap as Command, applied to the requery
            // source.
            if (!ReferenceEquals(_requerySuggested, value))
                {
                AddEventHandlers(value);
                RemoveEventHandlers(_requerySuggested);
                _requerySuggested = value;
                }
            }
        }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        builder.AddContent(0, ChildContent);
        }

    private void AddEventHandlers(ICommand command)
        {
        if (command != null)
            command.CanExecuteChanged += Command_CanExecuteChanged;
        }

    private void AddEventHandlers(IRequerySuggested requerySuggested)
        {
        if (requerySuggested != null)
            requerySuggested.RequerySuggested += RequerySuggested_RequerySuggested;
        }

    private void RemoveEventHandlers(ICommand command)
        {
        if (command != null)
            command.CanExecuteChanged -= Command_CanExecuteChanged;
        }

    private void RemoveEventHandlers(IRequerySuggested requerySuggested)
        {
        if (requerySuggested != null)
            requerySuggested.RequerySuggested -= RequerySuggested_RequerySuggested;
        }

    private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
        StateHasChanged();
        }

    private void RequerySuggested_RequerySuggested(object sender, EventArgs e)
        {
        StateHasChanged();
        }

    public void Dispose()
        {
        // Detaching both handlers and clearing the fields means events raised after the component
        // leaves the tree no longer call StateHasChanged on it.
        RemoveEventHandlers(_command);
        RemoveEventHandlers(_requerySuggested);
        _command = null;
        _requerySuggested = null;
        }
    }
