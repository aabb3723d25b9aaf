/*
 * JSON shape of a dialling prefix with its name, prefix text, description and timestamps.
 */
using System;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class Prefix
    {
        public int id {get;set;}
        public string name {get;set;}
        public string prefix {get;set;}
        public string description {get;set;}
        public DateTime createdAt {get;set;}
        public DateTime updatedAt {get;set;}
    }
}
