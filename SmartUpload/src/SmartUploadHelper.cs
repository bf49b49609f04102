using System;
using System.IO;
using System.Web;

namespace SmartUpload
{
    public class SmartUploadHelper
    {
        private HttpApplication application;

        public SmartUploadHelper(HttpApplication application)
        {
            this.application = application;
        }

        public void DoUpload()
        {
            // Get HTTP Uploaded File Info
			
            HttpWorkerRequest workRequest= (HttpWorkerRequest)((IServiceProvider)HttpContext.Current).GetService(typeof(HttpWorkerRequest));
			
            // Headers come straight from the worker request, as sent by the client.
            string contentTypeStr = workRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentType);

            // Convert.ToInt64 returns 0 for a null header and throws on non-numeric text.
            long contentLen= Convert.ToInt64(workRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentLength ));

           
        }
    }
}
