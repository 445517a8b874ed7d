/*
 * Holds a settable text property with a default value, and returns either that text or a sentence
 * naming the object's runtime type.
 */
using System;

namespace PriveZa
{
    public class SubBoundObject
    {
        public string SimpleProperty { get; set; }

        public SubBoundObject()
        {
            this.SimpleProperty = "This is a very simple property.";
        }

        public string GetMyType()
        {
            return "My Type is " + this.GetType().ToString();
        }

        public string EchoSimpleProperty()
        {
            return this.SimpleProperty;
        }
    }
}
