/*
 * Gives a form an injected view model and, from initialization on, copies its IsBusy value to the
 * injected BusyHandler each time the view model reports that property changed. An override that
 * skips the base call loses that copying.
 */
using System.ComponentModel;
using JalreZa.Client.Interfaces;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components;

public abstract class FormBase<T> : FormBase where T : IViewModel, INotifyPropertyChanged
    {
    [Inject]
    protected T ViewModel { get; private set; }

    protected override void OnInitialized()
        {
        base.OnInitialized();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

    protected virtual void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        if (e.PropertyName == nameof(ViewModel.IsBusy))
            BusyHandler.IsBusy = ViewModel.IsBusy;
        }
    }
