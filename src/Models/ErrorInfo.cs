/*
 * Carries an ErrorCode and a message; an unset Message is filled from Exception's message on first
 * read and then cached.
 */
using System;

namespace MobileApp.Models
{
    public class ErrorInfo
    {
        private string _message;
        public ErrorCode Code { get; set; }

        public string Message { get => _message ?? (_message = Exception?.Message); set => _message = value; }
        public Exception Exception { get; set; }
    }
}
