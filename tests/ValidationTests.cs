/*
 * Checks validation through NotifyDataErrorInfo. The example form's name field shows its error and
 * clears it as the value changes. An EditContext over an ObservableCollection tracks errors item
 * by item as items are added and removed.
 */
using System.Collections.ObjectModel;
using Bunit;
using JalreZa.WasmClient.Components.Forms;
using JalreZa.WasmClient.Example;
using Microsoft.AspNetCore.Components.Forms;

namespace JalreZa.WasmClient.Tests;

public class ValidationTests
{
    [Fact]
    public void The_form_shows_the_models_errors_as_its_fields_change()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();

        Assert.Equal("Name is required.", app.Find(".validation-message").TextContent);
        app.Find("#person-name").Change("Ann");
        Assert.Empty(app.FindAll(".validation-message"));
        app.Find("#person-name").Change("");
        Assert.Equal("Name is required.", app.Find(".validation-message").TextContent);
    }

    [Fact]
    public void A_collection_model_is_validated_item_by_item_and_a_validator_needs_a_form()
    {
        using var context = new BunitContext();
        var people = new ObservableCollection<ExamplePerson> { new() { Name = "Ann" }, new() };
        var editContext = new EditContext(people).AddNotifyDataErrorInfoValidation();

        // Only the second person lacks a name, so there is exactly one error.
        Assert.Single(editContext.GetValidationMessages());
        var secondName = new FieldIdentifier(people[1], nameof(ExamplePerson.Name));
        Assert.Equal("Name is required.", Assert.Single(editContext.GetValidationMessages(secondName)));
        editContext.NotifyFieldChanged(secondName);
        // Notifying a field change does not duplicate the message.
        Assert.Single(editContext.GetValidationMessages(secondName));
        people.Add(new ExamplePerson());
        // The added nameless person adds its error, and removing items drops their errors.
        Assert.Equal(2, editContext.GetValidationMessages().Count());
        people.RemoveAt(2);
        people.RemoveAt(1);
        Assert.Empty(editContext.GetValidationMessages());

        // Rendering the validator without an enclosing form throws.
        Assert.Throws<InvalidOperationException>(() => context.Render<NotifyDataErrorInfoValidator>());
    }
}
