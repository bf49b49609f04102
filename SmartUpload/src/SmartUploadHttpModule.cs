/*
 * Reads multipart form uploads in ASP.NET. At the start of each request, a multipart/form-data
 * request with a body gets a new SmartUploadHelper, which reads the upload headers from the worker
 * request. Of the three hooked pipeline events, only BeginRequest does work.
 */
using System;
using System.Web;

namespace SmartUpload{
	public class SmartUploadHttpModule : IHttpModule
	{
	
		public void Dispose()
		{
		}
     
		public void Init(HttpApplication context)
		{
			context.BeginRequest += new EventHandler(this.BeginRequest);
			context.EndRequest += new EventHandler(this.EndRequest);
			context.Error += new EventHandler(this.Error);
		}
        
		private void BeginRequest(Object sender, EventArgs e)
		{
			
			HttpApplication application= (HttpApplication)sender;

			HttpWorkerRequest workRequest= (HttpWorkerRequest)((IServiceProvider)HttpContext.Current).GetService(typeof(HttpWorkerRequest));

			
			//Only process Multipart content
			if (!(application.Context.Request.ContentType.IndexOf("multipart/form-data")>-1))
				return;

			// A multipart content type alone is not enough; requests without a body are skipped.
			if (!(workRequest.HasEntityBody()))
			{
				return;
			}


			// A fresh helper per qualifying request keeps no state across requests.
			SmartUploadHelper smartUploadHelper= new SmartUploadHelper(application);

			smartUploadHelper.DoUpload();

		}
        
		private void EndRequest(Object sender, EventArgs e)
		{
		}


		private void Error(Object sender, EventArgs e)
		{
		}
    
	
	}
}
