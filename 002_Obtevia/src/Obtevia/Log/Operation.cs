/*
 * An operation starts named "Root" with a random GUID id; NewIdentifier replaces the id and
 * returns it.
 */
using System;

namespace Obtevia.Log
{
    public class Operation
    {
        public string Id;
        public string Name;

        public Operation()
        {
            NewIdentifier();
            Name = "Root";
        }

        public string NewIdentifier()
        {
            Id = Guid.NewGuid().ToString();
            return Id;
        }
    }
}
