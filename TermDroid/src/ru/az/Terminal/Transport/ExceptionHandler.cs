namespace ru.az.Terminal.Transport
{
    /// <summary>
    /// What a form does with a server exception of a given code: run ActionCode, and show the
    /// message when ShowMessage is "1".
    /// </summary>
    public class ExceptionHandler
    {
        public ExceptionHandler(string code, string actionCode, string showMessage)
        {
            Code = code;
            ActionCode = actionCode;
            ShowMessage = showMessage;
        }

        public string Code { get; }

        public string ActionCode { get; }

        public string ShowMessage { get; }
    }
}
