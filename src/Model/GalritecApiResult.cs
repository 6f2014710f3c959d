using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Galritec.Model
{
    /// <summary>
    /// Base of every reply of the cloud API and of the local API. A new result starts as a success
    /// (Result true): callers turn it into a failure through AddError or GetErrorResult.
    /// </summary>
    public class GalritecApiResult : INotifyPropertyChanged
    {
        public GalritecApiResult()
        {
            Result = true;
        }

        public bool Result { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// True when the result was built from an exception (no reply of the server).
        /// </summary>
        public bool IsException { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Marks the result as failed and appends the message.
        /// </summary>
        public void AddError(string message, bool isException = false)
        {
            Result = false;
            IsException = IsException || isException;
            Message = string.IsNullOrEmpty(Message) ? message : Message + Environment.NewLine + message;
        }

        public void AddError(Exception ex)
        {
            AddError(ex.GetCompleteExceptionMessage(), true);
        }

        /// <summary>
        /// Keeps the result a success, with the message to show.
        /// </summary>
        public void AddSucess(string message)
        {
            Result = true;
            Message = message;
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
