namespace Zalvalix.Service.AppController.Validators
{
    /// <summary>
    /// Checks the text a user typed into an input dialog and supplies the dialog's default text.
    /// </summary>
    public interface IValidator
    {
        string GetDefaultValue();

        bool IsValidInput(string textInput);
    }
}
