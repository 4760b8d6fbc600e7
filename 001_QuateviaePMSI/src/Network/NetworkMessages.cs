/*
 * Defines messages that serialize as named fields. NetworkMessageField pairs a name with an object
 * value. NetworkMessage holds a name, a description and an ordered field list, which it writes as
 * "Count" followed by "Field0" to "FieldN-1". Each subclass declares its field set in
 * CreateFields, which the base constructors call while the list is empty, and exposes typed
 * properties that look fields up by name through FieldByName, ignoring case and surrounding
 * spaces. The method-header and object-instantiation messages store a
 * NetworkMessageMethodParametersTypes message as a field value, and that message holds a count
 * plus one "ParameterN" field per type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace Quatevia.ePMSI.Network
{
    [Serializable]
    public class NetworkMessageField : ISerializable
    {
        string _Name;
        object _Value;

        #region ISerializable Members

        /// <summary>
        /// Value is stored as a plain object, so its runtime type must itself be serializable by
        /// the formatter in use.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", _Name);
            info.AddValue("Value", _Value);
        }

        #endregion

        /// <summary>
        /// Reads back the same two keys that GetObjectData writes.
        /// </summary>
        public NetworkMessageField(SerializationInfo info, StreamingContext context)
        {
            _Name = string.Empty;
            _Name = (string)info.GetValue("Name", typeof(string));
            _Value = info.GetValue("Value", typeof(object));
        }

        public NetworkMessageField(string _name, object _value)
        {
            _Name = string.Empty;
            _Name = _name;
            _Value = _value;
        }

        /// <summary>
        /// Produces, for example, "Nom = ObjectId Valeur = 0" followed by a newline. A null name or
        /// value prints as NULL.
        /// </summary>
        public override string ToString()
        {
        	StringBuilder sb = new StringBuilder();
            
        	sb.Append("Nom = ");
            sb.Append(_Name == null ? "NULL" : _Name);
            
            sb.Append(" Valeur = ");
            sb.Append(_Value == null ? "NULL" : _Value.ToString());
            
            sb.Append(Environment.NewLine);
            
            return sb.ToString();
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

    }
    /// <summary>
    /// Classe de base des messages robot/server
    /// </summary>
    [Serializable]
    public class NetworkMessage : ISerializable
    {
        /// <summary>
        /// The order of this list is significant: it fixes the FieldN keys used in serialization
        /// and the order in which ToString prints.
        /// </summary>
        private List<NetworkMessageField> _Fields;
        private string _MessageName;
        private string _MessageDesc;

        #region ISerializable Members

        /// <summary>
        /// For example, a message with two fields writes Count=2, Field0 and Field1, and the
        /// deserializing constructor reads them back by the same indexes.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("MessageName", _MessageName);
            info.AddValue("Description", _MessageDesc);

            info.AddValue("Count", _Fields.Count);
            int index = 0;
            foreach (NetworkMessageField field in _Fields)
            {
                info.AddValue("Field" + index.ToString(), field);
                index++;
            }
        }

        public NetworkMessage(SerializationInfo info, StreamingContext context)
        {
            _Fields = new List<NetworkMessageField>();
            _MessageName = string.Empty;
            _MessageDesc = string.Empty;

            _MessageName = (string)info.GetValue("MessageName", typeof(string));
            _MessageDesc = (string)info.GetValue("Description", typeof(string));

            // Fields are read back in index order. When Count is 0, the list stays empty and the
            // subclass's CreateFields then supplies its default fields, whose values are those
            // defaults rather than serialized ones.
            int count = (int)info.GetValue("Count", typeof(int));
            for (int i = 0; i < count; i++)
            {
                _Fields.Add((NetworkMessageField)info.GetValue("Field" + i.ToString(), typeof(NetworkMessageField)));
            }
            // Sauvegarde spéciale : le message dérivé n'a pas de champs d'utilisation
            if (_Fields.Count == 0)
                CreateFields();

        }

        #endregion

        /// <summary>
        /// Création optionnelle dans le cas du décodage par le deserializer d'un format spécifique
        /// </summary>
        protected virtual void CreateFields()
        {
        }

        /// <summary>
        /// The list has just been created, so it is always empty here and CreateFields always runs.
        /// Because this is a base constructor call, an override runs before the derived
        /// constructor's body and should touch only Fields.
        /// </summary>
        public NetworkMessage()
        {
            _Fields = new List<NetworkMessageField>();
            _MessageName = string.Empty;
            _MessageDesc = string.Empty;
            // Sauvegarde spéciale : le message dérivé n'a pas de champs d'utilisation
            if (_Fields.Count == 0)
                CreateFields();
        }
        /// <summary>
        /// As in the parameterless constructor, CreateFields always runs. Derived constructors then
        /// set the typed properties, which rely on the fields that CreateFields has already added.
        /// </summary>
        public NetworkMessage(string _name, string _desc)
        {
            _Fields = new List<NetworkMessageField>();
            _MessageName = string.Empty;
            _MessageDesc = string.Empty;
            _MessageName = _name;
            _MessageDesc = _desc;

            // Sauvegarde spéciale : le message dérivé n'a pas de champs d'utilisation
            if (_Fields.Count == 0)
                CreateFields();
        }
        /// <summary>
        /// Writes a header line of "name : description", then each field. Each field's text already
        /// ends with a newline, so the extra separator leaves a blank line between fields.
        /// </summary>
        public override string ToString()
        {
        	StringBuilder sb = new StringBuilder();
            
        	sb.Append(_MessageName);
            
        	sb.Append(" : ");
            
        	sb.Append(_MessageDesc);
            
        	sb.Append(Environment.NewLine);
            
        	// Despite its name, this flag becomes true once a field has been written, so the
        	// separator goes only before the second field and the ones after it.
        	bool firstField = false;
            foreach (NetworkMessageField field in _Fields)
            {
                if (firstField == true)
                    sb.Append(Environment.NewLine);
                sb.Append(field.ToString());
                firstField= true;
            }
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Compares trimmed, upper-cased names, so " objectid " matches "ObjectId". It returns null
        /// when no field matches, and the typed properties then throw when they read .Value. A
        /// field with a null Name makes the comparison throw.
        /// </summary>
        public NetworkMessageField FieldByName(string _fieldName)
        {
            _fieldName = _fieldName.Trim().ToUpper();
            return _Fields.Find(delegate(NetworkMessageField field)
            {
                return field.Name.Trim().ToUpper().Equals(_fieldName);
            });
        }

        public string MessageDesc
        {
            get { return _MessageDesc; }
            set { _MessageDesc = value; }
        }

        public string MessageName
        {
            get { return _MessageName; }
            set { _MessageName = value; }
        }
        /// <summary>
        /// Returns the live list, so additions here change what gets serialized and printed.
        /// </summary>
        public List<NetworkMessageField> Fields
        {
            get { return _Fields; }
        }
    }
    [Serializable]
    public class NetworkMessageMethodHeader : NetworkMessage
    {
        /// <summary>
        /// Adds four fields, with ObjectId starting at 0 and the type fields starting as null.
        /// </summary>
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("ObjectId", 0));
            Fields.Add(new NetworkMessageField("MethodName", string.Empty));
            Fields.Add(new NetworkMessageField("ReturnedType", null));
            Fields.Add(new NetworkMessageField("ParametersTypes", null));
        }

        public NetworkMessageMethodHeader(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        /// <summary>
        /// ObjectId and the method name go directly into fields. The parameter types are wrapped in
        /// a nested NetworkMessageMethodParametersTypes message stored as the value of one field.
        /// </summary>
        public NetworkMessageMethodHeader(int _objectId, System.Reflection.MethodInfo _methodInfo)
            : base("NetworkMessageMethodHeader", Messages.Network.NetworkMessageMethodHeaderDescription)
        {
            ObjectId = _objectId;
            MethodName = _methodInfo.Name;
            ReturnedType = _methodInfo.ReturnType;
            ParametersTypes = new NetworkMessageMethodParametersTypes(Array.ConvertAll(_methodInfo.GetParameters(), p => p.ParameterType));
        }
        /// <summary>
        /// Unboxes the field value, so the value must be a boxed int; null or any other type
        /// throws.
        /// </summary>
        public int ObjectId
        {
            get { return (int)FieldByName("ObjectId").Value; }
            set { FieldByName("ObjectId").Value = value; }
        }
        public string MethodName
        {
            get { return (string)FieldByName("MethodName").Value; }
            set { FieldByName("MethodName").Value = value; }
        }
        public Type ReturnedType
        {
            get { return (Type)FieldByName("ReturnedType").Value; }
            set { FieldByName("ReturnedType").Value = value; }
        }
        public NetworkMessageMethodParametersTypes ParametersTypes
        {
            get { return (NetworkMessageMethodParametersTypes)FieldByName("ParametersTypes").Value; }
            set { FieldByName("ParametersTypes").Value = value; }
        }

    }
    [Serializable]
    public class NetworkMessageMethodParametersTypes : NetworkMessage
    {
        /// <summary>
        /// Only the count is created here. The per-type "ParameterN" fields are added by the Type[]
        /// constructor.
        /// </summary>
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("ParametersCount", 0));
        }

        public NetworkMessageMethodParametersTypes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public NetworkMessageMethodParametersTypes(Type[] _types)
            : base("NetworkMessageMethodParametersTypes", Messages.Network.NetworkMessageMethodParamsDescDescription)
        {
            // A null array gives a count of 0. The loop reads the count back from the field, so
            // three types give ParametersCount=3 and fields Parameter0, Parameter1 and Parameter2.
            ParametersCount = _types == null ? 0 : _types.Length;
            for (int i = 0; i < ParametersCount; i++)
                Fields.Add(new NetworkMessageField("Parameter" + i.ToString(), _types[i]));
        }
        /// <summary>
        /// An index with no matching "ParameterN" field makes FieldByName return null, which throws
        /// here.
        /// </summary>
        public Type ParameterType(int _index)
        {
            return (Type)FieldByName("Parameter" + _index.ToString()).Value;
        }
        public int ParametersCount
        {
            get { return (int)FieldByName("ParametersCount").Value; }
            set { FieldByName("ParametersCount").Value = value; }
        }
    }
    [Serializable]
    public class NetworkMessageObjectInstanciation : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("TypeName", string.Empty));
            Fields.Add(new NetworkMessageField("ConstructorParametersTypes", null));
        }

        public NetworkMessageObjectInstanciation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        /// <summary>
        /// The constructor's argument types are stored as a nested parameter-types message, in the
        /// same layout as for method headers.
        /// </summary>
        public NetworkMessageObjectInstanciation(string _typeName, Type[] _argsTypes)
            : base("NetworkMessageObjectInstanciation", Messages.Network.NetworkMessageObjectInstanciationDescription)
        {
            TypeName = _typeName;
            ConstructorParametersTypes = new NetworkMessageMethodParametersTypes(_argsTypes);
        }
        public string TypeName
        {
            get { return (string)FieldByName("TypeName").Value; }
            set { FieldByName("TypeName").Value = value; }
        }
        public NetworkMessageMethodParametersTypes ConstructorParametersTypes
        {
            get { return (NetworkMessageMethodParametersTypes)FieldByName("ConstructorParametersTypes").Value; }
            set { FieldByName("ConstructorParametersTypes").Value = value; }
        }
    }
    [Serializable]
    public class NetworkMessageObjectRelease : NetworkMessage
    {
        protected override void CreateFields()
        {
            // ObjectId starts as null, so the int getter throws until a value is set. The only
            // constructor declared takes serialization info.
            Fields.Add(new NetworkMessageField("ObjectId", null));
        }
        public NetworkMessageObjectRelease(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        public int ObjectId
        {
            get { return (int)FieldByName("ObjectId").Value; }
            set { FieldByName("ObjectId").Value = value; }
        }

    }
    [Serializable]
    public class NetworkMessageDialogBegin : NetworkMessage
    {
        protected override void CreateFields()
        {
            // DialogType starts as null, so the getter and ToString throw until a value is
            // assigned.
            Fields.Add(new NetworkMessageField("DialogType", null));
        }
        public NetworkMessageDialogBegin(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        public NetworkMessageDialogBegin(int _dialogType)
            : base("NetworkMessageDialogBegin", Messages.Network.NetworkMessageDialogBeginDescription)
        {
            DialogType = _dialogType;
        }
        public int DialogType
        {
            get { return (int)FieldByName("DialogType").Value; }
            set { FieldByName("DialogType").Value = value; }
        }
        /// <summary>
        /// Maps dialog types 1 to 5 to fixed labels and any other value to an undocumented label.
        /// For example, type 3 appends "Type: arrêt dès imports terminés" after the base text and "
        /// : ".
        /// </summary>
        public override string ToString()
        {
            string result = base.ToString() + " : ";
            switch (DialogType)
            {
                case 1:
                    result = result + "Type: tjrs en attente de reconnexion";
                    break;
                case 3:
                    result = result + "Type: arrêt dès imports terminés";
                    break;
                case 2:
                    result = result + "Type: reconnexion en cas de re-démarrage";
                    break;
                case 5:
                    result = result + "Type: garder la connexion";
                    break;
                case 4:
                    result = result + "Type: continuer (connexion close de fait)";
                    break;
                default:
                    result = result + "Type: non documentée !";
                    break;			
            }
            return result;
        }

    }

}
