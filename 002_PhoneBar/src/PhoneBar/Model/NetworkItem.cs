/*
 * JSON shape of a network entry with a type, a value, optional credentials and timestamps.
 */
using System;

namespace PhoneBar.Model
{
    public class NetworkItem
    {
        public string id {get;set;}
        public string type {get;set;}
        public string value {get;set;}
        public string username {get;set;}
        public string password {get;set;}
        public DateTime createdAt {get;set;}
        public DateTime updatedAt {get;set;}
    }
}
