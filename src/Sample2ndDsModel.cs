/*
 * Example model that OGDatastore stores as XML under its class name. When no file exists, the
 * field initializers give the values of the fresh model.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


/*---------- Add new Datasheet Model ---------- */
public class Sample2ndDsModel
{
    public int anIntVariable;
    public float aFloatVariable;
    public bool aBoolVariable = true;
    public string aStringVariable = "indeed aStringVariable";
    public AnEnumType anEnumVariable;
    public enum AnEnumType
    {
        EmumType1,
        EmumType2,
        EmumType3
    }

    public List<InnerClass> listOfInnerClasses = new List<InnerClass>();

    public class InnerClass
    {
        public string anInnerClassStringVariable;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild list items from disk.
        /// </summary>
        public InnerClass()
        {
            anInnerClassStringVariable = "Inner Class String";
        }
        
        public InnerClass(string anInnerClassStringVariable)
        {
            this.anInnerClassStringVariable = anInnerClassStringVariable;
        }
    }
}
