using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
/* Clase para serializar los items o paquetes, cuando ha sido adquirido por usuario en galeria.unity */
/* Esta Clase puede dar errores si se utiliza */
public static class Helper
{
    //Metodo para escribir el objeto serializado
    public static string Serialize<T>(this T toSerialize)
    {
        // T must have a public parameterless constructor. Only public read/write members are
        // written.
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StringWriter textWriter = new StringWriter();

        xmlSerializer.Serialize(textWriter, toSerialize);
        return textWriter.ToString();
    }

    //Meotod para deserializar objeto
    public static T Deserialize<T>(this string toDeserialize)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StringReader textReader = new StringReader(toDeserialize);
        // A document with a DOCTYPE is rejected, and with no resolver no external resource is
        // fetched while reading.
        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        XmlReader xmlReader = XmlReader.Create(textReader, settings);
        // Malformed XML or a root that does not match T throws InvalidOperationException.
        return (T)xmlSerializer.Deserialize(xmlReader);
    }
}
