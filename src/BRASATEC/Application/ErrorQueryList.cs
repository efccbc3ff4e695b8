using System.Collections.Generic;

namespace BRASATEC.Application
{
    /// <summary>
    /// How serious a reported problem is; only errors block an operation.
    /// </summary>
    public enum ErrorQueryType
    {
        Error,
        Warning,
        Note
    }

    /// <summary>
    /// One problem found in a project.
    /// </summary>
    public class ErrorQueryInfo
    {
        public ErrorQueryInfo(ErrorQueryType type, string strText)
        {
            Type = type;
            Text = strText;
        }

        public ErrorQueryType Type { get; private set; }

        public string Text { get; private set; }
    }

    /// <summary>
    /// The problems found in a project, in the order they were found.
    /// </summary>
    public class ErrorQueryList : List<ErrorQueryInfo>
    {
        public ErrorQueryList()
        {
        }

        public ErrorQueryList(IEnumerable<ErrorQueryInfo> errors)
            : base(errors)
        {
        }

        /// <summary>
        /// Adds an error; the text is formatted only when arguments are given.
        /// </summary>
        public void Add(string strFormat, params object[] args)
        {
            Add(ErrorQueryType.Error, strFormat, args);
        }

        public void Add(ErrorQueryType type, string strFormat, params object[] args)
        {
            Add(new ErrorQueryInfo(type, args.Length == 0 ? strFormat : string.Format(strFormat, args)));
        }
    }
}
