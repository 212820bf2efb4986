/*
 * Plain shapes for deserializing a proxy reply. Example holds a success flag, a message and Data.
 * The members of Data mirror a serialized HttpResponseMessage, including its request message and
 * its headers as key and value-list pairs.
 */
using System;
using System.Collections.Generic;

namespace CallApi
{
    /// <summary>
    /// Uses public fields rather than properties, the only class here that does so.
    /// </summary>
    public class sendtotags
    {
        public string Message;
        public string Tipo;
        public string[] TagsIds;
        public Guid[] ElratiaIds;
        public string DbName;
    }

    public class Header
    {
        public string Key { get; set; }
        public IList<string> Value { get; set; }
    }

    public class Content
    {
        public IList<Header> Headers { get; set; }
    }

    public class Method
    {
        public string Method1 { get; set; }
    }

    /// <summary>
    /// Has no members, so it keeps no data from whatever it is filled with.
    /// </summary>
    public class Properties
    {
    }

    public class RequestMessage
    {
        public string Version { get; set; }
        public Content Content { get; set; }
        public Method Method { get; set; }
        public string RequestUri { get; set; }
        public IList<Header> Headers { get; set; }
        public Properties Properties { get; set; }
    }

    public class Data
    {
        public string Version { get; set; }
        public Content Content { get; set; }
        public int StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public IList<Header> Headers { get; set; }
        /// <summary>
        /// Elements are typed object, so their shape is left open.
        /// </summary>
        public IList<object> TrailingHeaders { get; set; }
        public RequestMessage RequestMessage { get; set; }
        public bool IsSuccessStatusCode { get; set; }
    }

    public class Example
    {
        public bool Success { get; set; }
        public Data Data { get; set; }
        public string Message { get; set; }
    }
}
