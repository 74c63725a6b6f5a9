/*
 * Serves an image chosen by the GUID in the "id" query parameter. It first tries a Bitmap in the
 * ASP.NET cache, otherwise it loads one through the stored procedure usp_Images_getone on the
 * "SylaTroLibrary" connection and caches it. The image is written to the response as JPEG. An
 * invalid id, a missing row or an unsupported image type produce a response with no body. Cached
 * bitmaps are shared across requests, so writing one out is serialized with a lock.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace SylatroWebServices
{
    public class SylatroImageHandler : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string parameterId = context.Request.QueryString["id"];
            Guid id;
            // A missing or non-GUID id ends the request here with no content.
            if (!Guid.TryParse(parameterId, out id))
                return;

            // The cache key is the raw query text, so the uppercase and lowercase spellings of the
            // same GUID are cached as two separate entries.
            Bitmap img = context.Cache[parameterId] as Bitmap;
            // On a cache hit this Jpeg value is used. On a miss GetImage overwrites it through its
            // out parameter.
            ImageFormat format = ImageFormat.Jpeg;
            if (img == null)
            {
                img = this.GetImage(id, out format);
                if (img != null)
                    context.Cache.Insert(parameterId, img);
            }

            if (img != null)
            {
                context.Response.ContentType = "image/jpeg";
                // GDI+ does not support one Bitmap being used from two threads at once, so the
                // lock serializes concurrent requests that share the cached instance.
                lock (img)
                    img.Save(context.Response.OutputStream, format);
            }
        }

        private Bitmap GetImage(Guid id, out ImageFormat format)
        {
            Bitmap result = null;
            SqlConnection connection = null;
            format = null;
            try
            {
                string connectionString = ConfigurationManager.ConnectionStrings["SylaTroLibrary"].ConnectionString;
                connection = new SqlConnection(connectionString);
                SqlCommand command = connection.CreateCommand();
                command.CommandText = "usp_Images_getone";
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Id", id);
                connection.Open();
                // SequentialAccess streams each row instead of buffering it, which requires
                // columns to be read in increasing ordinal order within a row.
                SqlDataReader dr = command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);
                int columnWitchImage = dr.GetOrdinal("Image");
                int columnWitchImageFormat = dr.GetOrdinal("ImageType");
                // When several rows are returned, each replaces result, so the last row's image is
                // the one returned.
                while (dr.Read())
                {
                    System.Data.SqlTypes.SqlBytes stream = dr.GetSqlBytes(columnWitchImage);
                    string type = dr.GetString(columnWitchImageFormat).ToLower();
                    // ToLower makes the check case-insensitive, so "JPEG" matches. Any other type,
                    // such as "png", returns null at once, and the finally block still closes the
                    // connection.
                    switch (type)
                    {
                        case "jpeg":
                            format = ImageFormat.Jpeg;
                            break;
                        default:
                            return null;
                    }
                    result = new Bitmap(stream.Stream);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // HandleException returns true when the named policy requires a rethrow. Otherwise
                // the exception is absorbed and whatever result holds is returned.
                bool rethrow = ExceptionPolicy.HandleException(ex, "ServiceInterfaceExceptionPolicy");
                if (rethrow)
                    throw;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return result;
        }
        /// <summary>
        /// A reused instance serves many requests, which works because the handler keeps
        /// per-request state in locals rather than fields.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
