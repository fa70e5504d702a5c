/*
 * Connects a Blazor EditContext to models that report errors through INotifyDataErrorInfo by
 * copying those errors into a ValidationMessageStore. AddNotifyDataErrorInfoValidation subscribes
 * to the context's validation and field-change events. Depending on the model, it also subscribes
 * to ErrorsChanged or to collection and child changes, then validates once. Whole-model validation
 * clears the store and refills it from each managed property of the model, or of each item when
 * the model is a collection. Field validation clears and refills one field. Both end by notifying
 * the context so shown messages refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using JalreZa.Business;
using JalreZa.Business.FieldManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace JalreZa.WasmClient.Components.Forms
{
    public static class EditContextNotifyDataErrorInfoExtensions
    {
        public static EditContext AddNotifyDataErrorInfoValidation(this EditContext editContext)
        {
            if (editContext is null)
            {
                throw new ArgumentNullException(nameof(editContext));
            }

            // One store per call; the closures capture it, so every handler clears and fills this
            // same store. Calling the method twice on one context adds a second store and a second
            // set of handlers.
            var messages = new ValidationMessageStore(editContext);
            editContext.OnValidationRequested += (object sender, ValidationRequestedEventArgs e)
                => ValidateModel((EditContext)sender, messages);
            editContext.OnFieldChanged += (object sender, FieldChangedEventArgs e)
                => ValidateField((EditContext)sender, messages, e.FieldIdentifier);

            if (editContext.Model is INotifyDataErrorInfo notifyDataErrorInfo)
            {
                // Turns an error change into a field-changed notification, which runs
                // ValidateField through the OnFieldChanged handler above and also marks that field
                // modified.
                notifyDataErrorInfo.ErrorsChanged += (object sender, DataErrorsChangedEventArgs e) =>
                {
                    NotifyRelatedFieldChanged(editContext, e.PropertyName);
                };
            }
            else
            {
                // For a collection model, any add, remove or child change revalidates the whole
                // model, because item errors are keyed on the items.
                if (editContext.Model is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged += (object sender, NotifyCollectionChangedEventArgs e)
                        => ValidateModel(editContext, messages);

                    if (editContext.Model is INotifyChildChanged notifyChildChanged)
                    {
                        notifyChildChanged.ChildChanged += (object sender, ChildChangedEventArgs e)
                            => ValidateModel(editContext, messages);
                    }
                }
            }

            // Fills the messages once up front, before the user edits anything.
            editContext.Validate();

            return editContext;
        }

        private static void ValidateModel(EditContext editContext, ValidationMessageStore messages)
        {
            messages.Clear();
            // Both interfaces are required; a model with INotifyDataErrorInfo alone gets no
            // messages from full validation, only from field changes.
            if (editContext.Model is IManagedProperties managedModel
                && editContext.Model is INotifyDataErrorInfo notifyDataErrorInfo)
            {
                ValidateModel(editContext, messages, notifyDataErrorInfo, managedModel);
            }
            else if (editContext.Model is System.Collections.IEnumerable enumerableModel)
            {
                // Items that do not implement INotifyDataErrorInfo are skipped, and the check
                // below also skips items without IManagedProperties.
                foreach (INotifyDataErrorInfo instanceNotifyDataErrorInfo in enumerableModel.OfType<INotifyDataErrorInfo>())
                {
                    if (instanceNotifyDataErrorInfo is IManagedProperties managedProperties)
                    {
                        ValidateModel(editContext, messages, instanceNotifyDataErrorInfo, managedProperties);
                    }
                }
            }

            // Called even when no errors were added, so messages that were just cleared disappear.
            editContext.NotifyValidationStateChanged();
        }

        private static void ValidateModel(
            EditContext editContext,
            ValidationMessageStore messages,
            INotifyDataErrorInfo notifyDataErrorInfo,
            IManagedProperties managedProperties)
        {
            // Only managed properties are queried; errors reported under any other name are not
            // shown.
            foreach (IPropertyInfo propertyInfo in managedProperties.GetManagedProperties())
            {
                // Each error object is cast to string, so a non-string entry throws
                // InvalidCastException.
                List<string> errors = notifyDataErrorInfo.GetErrors(propertyInfo.Name).Cast<string>().ToList();
                if (errors.Any())
                {
                    // Keyed on the model that reports the errors, so a collection's items show
                    // them on their own fields.
                    messages.Add(new FieldIdentifier(notifyDataErrorInfo, propertyInfo.Name), errors);
                }
            }
        }

        private static void ValidateField(EditContext editContext, ValidationMessageStore messages, in FieldIdentifier fieldIdentifier)
        {
            // Clears only this field, leaving other fields' messages in place.
            messages.Clear(fieldIdentifier);
            if (fieldIdentifier.Model is INotifyDataErrorInfo notifyDataErrorInfo)
            {
                List<string> errors = notifyDataErrorInfo.GetErrors(fieldIdentifier.FieldName).Cast<string>().ToList();

                if (errors.Any())
                {
                    messages.Add(fieldIdentifier, errors);
                }
            }

            editContext.NotifyValidationStateChanged();
        }

        private static void NotifyRelatedFieldChanged(EditContext editContext, string propertyName)
        {
            // Field builds the identifier on the root model, so propertyName is treated as a
            // property of the model itself.
            editContext.NotifyFieldChanged(editContext.Field(propertyName));
        }
    }
}
