/*
 * Lets a formatter with a surrogate selector store a Texture2D. The texture is written as its name
 * and PNG bytes and is read back as a new texture; the obj passed to SetObjectData is ignored.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace AlleTro
{
    // Serializes a Texture2D as its name and its PNG image, and rebuilds it from them.
    public class Texture2DSerializationSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            Texture2D texture = (Texture2D)obj;
            info.AddValue("name", texture.name);
            info.AddValue("image", texture.EncodeToPNG());
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The 2x2 size is only a starting point, because LoadImage resizes the texture to the
            // stored image.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage((byte[])info.GetValue("image", typeof(byte[])));
            texture.name = info.GetString("name");
            return texture;
        }
    }
}
