/*
 * Carries an operation's outcome: the produced data, a second slot of the same type for failed
 * items, keyed messages and an optional exception. Each helper builds a ResultMessage from a key,
 * text and severity and appends it through AddMessage(ResultMessage), so messages keep the order
 * they were added in.
 */
using System;
using System.Collections.Generic;

namespace TELRATEC.Application.Models
{
    public class OperationResult<T>
    {
        public T Data { get; set; }
        public T DataFaild { get; set; }

        /// <summary>
        /// Starts as an empty list, so the Add helpers work without setup unless a caller assigns
        /// null.
        /// </summary>
        public List<ResultMessage> Messages { get; set; } = new List<ResultMessage>();

        public Exception Exception { get; set; }

        public void AddMessage(int key, string message, ResultMessageTypeEnum resultMessageType)
        {
            ResultMessage result = new ResultMessage()
            {
                Key = key,
                Message = message,
                resultMessageType = resultMessageType
            };
            AddMessage(result);
        }

        public void AddErrorMessage(int key, string message)
        {
            ResultMessage result = new ResultMessage()
            {
                Key = key,
                Message = message,
                resultMessageType = ResultMessageTypeEnum.Error
            };
            AddMessage(result);
        }
        public void AddWarningMessage(int key, string message)
        {
            ResultMessage result = new ResultMessage()
            {
                Key = key,
                Message = message,
                resultMessageType = ResultMessageTypeEnum.Warning
            };
            AddMessage(result);
        }

        public void AddMessage(ResultMessage item)
        {
            Messages.Add(item);
        }
    }
}
