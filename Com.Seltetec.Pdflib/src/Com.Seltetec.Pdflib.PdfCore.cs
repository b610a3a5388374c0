/*
 * Exposes the Java PDF engine class com/seltetec/pdflib/PdfCore to C# through JNI. With it,
 * managed code can open a document from a file descriptor or a byte array, with or without a
 * password. It can also query page counts, sizes, links and bookmarks, map page coordinates to
 * device space, and render pages into a Surface or a Bitmap. Each public member packs its
 * arguments into a stack-allocated JniArgumentValue block, invokes the Java method through the
 * shared _members table, and turns the returned local reference into a managed wrapper or array.
 * Overridable members also carry a cached delegate and an n_ callback, so Java calls on a managed
 * subclass are routed back into its override. The PdfDocument returned by NewDocument is the value
 * that every per-document method here takes as doc, including CloseDocument.
 */
using System;
using System.Collections.Generic;

using Android.Runtime;
using Java.Interop;

namespace Com.Seltetec.Pdflib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']"
	[global::Android.Runtime.Register ("com/seltetec/pdflib/PdfCore", DoNotGenerateAcw=true)]
	public class PdfCore : global::Java.Lang.Object {
		/// <summary>
		/// PdfCore wraps the Java class com/seltetec/pdflib/PdfCore, and every member forwards
		/// through JNI. _members caches method IDs under "name.signature" keys. The class name here
		/// must match the Register attribute exactly, or every lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/seltetec/pdflib/PdfCore", typeof (PdfCore));

		/// <summary>
		/// Hides the base class_ref with this class's own JNI class handle, read from the peer type
		/// that _members resolved. It is a borrowed handle rather than a new reference, so callers
		/// must not delete it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime the same static _members table for every instance, so the method
		/// lookups of all PdfCore objects share one cache instead of each object resolving IDs
		/// again.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// The runtime compares an object against ThresholdClass and ThresholdType to tell a plain
		/// PdfCore apart from a managed subclass of it. Both point at this class, so the comparison
		/// only changes its outcome when a subclass is involved.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example when GetObject&lt;PdfCore&gt; in an
		/// n_ callback meets a reference that has no managed peer yet. transfer states whether this
		/// wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected PdfCore (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/constructor[@name='PdfCore' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.seltetec.pdflib.License']]"
		[Register(".ctor", "(Landroid/content/Context;Lcom/seltetec/pdflib/License;)V", "")]
		public unsafe PdfCore (global::Android.Content.Context? ctx, global::Com.Seltetec.Pdflib.License? license)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the runtime already bound this object to a Java instance
			// before the body ran, as happens when the Java side activates a managed subclass.
			// Returning early keeps a second Java object from being created for the same managed
			// object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Slot order must follow the constructor descriptor: the Context handle goes in
				// slot 0 and the License handle in slot 1. A null argument is sent as a zero
				// handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (ctx == null ? IntPtr.Zero : ((global::Java.Lang.Object) ctx).Handle);
				__args [1] = new JniArgumentValue ((license == null) ? IntPtr.Zero : ((global::Java.Lang.Object) license).Handle);
				// Passing GetType() rather than typeof(PdfCore) lets a managed subclass be created
				// as its own Java type. The descriptor string selects the two-argument Java
				// constructor; the other descriptors in this class would not match it.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/seltetec/pdflib/License;)V", GetType (), __args);
				// SetHandle takes over the local reference from StartCreateInstance and binds this
				// managed object to it. FinishCreateInstance then runs with that binding in place,
				// so Start, SetHandle and Finish must stay in this order.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/seltetec/pdflib/License;)V", this, __args);
			} finally {
				// Keeps ctx and license reachable until the JNI work is done. Without this, the
				// collector could finalize a wrapper whose raw handle still sits in __args.
				GC.KeepAlive (ctx);
				GC.KeepAlive (license);
			}
		}

		/// <summary>
		/// Holds the delegate that Java uses for getDpi on a managed subclass. It stays null until
		/// GetGetDpiHandler is first asked for it, and is then reused for every later request.
		/// </summary>
		static Delegate? cb_getDpi;
#pragma warning disable 0169
		/// <summary>
		/// Reached by name through the connector string in the Register attribute on the Dpi getter
		/// rather than from C# code, which is why the unused-field warning is switched off around
		/// it. JNINativeWrapper.CreateDelegate wraps n_GetDpi with the runtime's exception handling
		/// for calls arriving from Java.
		/// </summary>
		static Delegate GetGetDpiHandler ()
		{
			if (cb_getDpi == null)
				cb_getDpi = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDpi);
			return cb_getDpi;
		}

		/// <summary>
		/// Runs when Java calls getDpi on an object whose managed type overrides Dpi. It finds the
		/// managed peer for native__this without taking ownership of the caller's reference, then
		/// reads the virtual property so that the override supplies the answer. The ! asserts that
		/// a peer is found.
		/// </summary>
		static int n_GetDpi (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Dpi;
		}
#pragma warning restore 0169

		/// <summary>
		/// The _I suffix mirrors the int parameter of the setDpi descriptor. The same suffix scheme
		/// keeps each overload's cache field and callback apart throughout this class.
		/// </summary>
		static Delegate? cb_setDpi_I;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as GetGetDpiHandler: the first request builds the delegate and every
		/// later request returns that same instance.
		/// </summary>
		static Delegate GetSetDpi_IHandler ()
		{
			if (cb_setDpi_I == null)
				cb_setDpi_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDpi_I);
			return cb_setDpi_I;
		}

		/// <summary>
		/// Java passes the new dpi as a raw int. Assigning it through the property sends it to the
		/// managed override of the setter rather than back into Java.
		/// </summary>
		static void n_SetDpi_I (IntPtr jnienv, IntPtr native__this, int dpi)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Dpi = dpi;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getDpi' and count(parameter)=0]"
		public virtual unsafe int Dpi {
			[Register ("getDpi", "()I", "GetGetDpiHandler")]
			get {
				const string __id = "getDpi.()I";
				// InvokeVirtualInt32Method dispatches virtually for a plain PdfCore. For a managed
				// subclass it calls PdfCore's own Java method instead, so an override that calls
				// base.Dpi reaches Java rather than looping back through n_GetDpi.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setDpi", "(I)V", "GetSetDpi_IHandler")]
			set {
				const string __id = "setDpi.(I)V";
				// One slot carries the int value. The descriptor (I)V reads as one int in and
				// nothing back.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='closeDocument' and count(parameter)=1 and parameter[1][@type='com.seltetec.pdflib.PdfDocument']]"
		static Delegate? cb_closeDocument_Lcom_seltetec_pdflib_PdfDocument_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on CloseDocument. It builds the delegate over
		/// n_CloseDocument once and caches it in the field above.
		/// </summary>
		static Delegate GetCloseDocument_Lcom_seltetec_pdflib_PdfDocument_Handler ()
		{
			if (cb_closeDocument_Lcom_seltetec_pdflib_PdfDocument_ == null)
				cb_closeDocument_Lcom_seltetec_pdflib_PdfDocument_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CloseDocument_Lcom_seltetec_pdflib_PdfDocument_);
			return cb_closeDocument_Lcom_seltetec_pdflib_PdfDocument_;
		}

		/// <summary>
		/// Resolves native_doc with DoNotTransfer because that reference belongs to the incoming
		/// JNI call, not to the new wrapper. The override then receives doc exactly as Java
		/// supplied it.
		/// </summary>
		static void n_CloseDocument_Lcom_seltetec_pdflib_PdfDocument_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			__this.CloseDocument (doc);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the document's handle to Java closeDocument. The managed wrapper doc is not
		/// disposed here, so its own reference lives until it is collected or disposed separately.
		/// </summary>
		[Register ("closeDocument", "(Lcom/seltetec/pdflib/PdfDocument;)V", "GetCloseDocument_Lcom_seltetec_pdflib_PdfDocument_Handler")]
		public virtual unsafe void CloseDocument (global::Com.Seltetec.Pdflib.PdfDocument? doc)
		{
			const string __id = "closeDocument.(Lcom/seltetec/pdflib/PdfDocument;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null doc is sent as a zero handle. Any other PdfDocument is sent as its
				// current Java handle, so Java sees the very object NewDocument returned.
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getDocumentMeta' and count(parameter)=1 and parameter[1][@type='com.seltetec.pdflib.PdfDocument']]"
		static Delegate? cb_getDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type matches the shape of n_GetDocumentMeta: two pointers for env and this,
		/// one object reference in and one object reference out.
		/// </summary>
		static Delegate GetGetDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_Handler ()
		{
			if (cb_getDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_ == null)
				cb_getDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_);
			return cb_getDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_;
		}

		/// <summary>
		/// Answers Java's getDocumentMeta call on a managed subclass by delegating to the virtual
		/// C# method.
		/// </summary>
		static IntPtr n_GetDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a fresh local reference to the Java object behind the
			// managed result. The override's wrapper therefore keeps its own reference, separate
			// from the one returned.
			return JNIEnv.ToLocalJniHandle (__this.GetDocumentMeta (doc));
		}
#pragma warning restore 0169

		/// <summary>
		/// The $ in PdfDocument$Meta is JNI notation for the nested class Meta inside PdfDocument.
		/// This is why the C# return type is the nested type PdfDocument.Meta.
		/// </summary>
		[Register ("getDocumentMeta", "(Lcom/seltetec/pdflib/PdfDocument;)Lcom/seltetec/pdflib/PdfDocument$Meta;", "GetGetDocumentMeta_Lcom_seltetec_pdflib_PdfDocument_Handler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.PdfDocument.Meta? GetDocumentMeta (global::Com.Seltetec.Pdflib.PdfDocument? doc)
		{
			const string __id = "getDocumentMeta.(Lcom/seltetec/pdflib/PdfDocument;)Lcom/seltetec/pdflib/PdfDocument$Meta;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// With TransferLocalRef, the wrapper takes over the returned local reference.
				// GetObject reuses an existing managed peer for the same Java object when one
				// exists, and otherwise creates a Meta wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument.Meta> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getNumFd' and count(parameter)=1 and parameter[1][@type='android.os.ParcelFileDescriptor']]"
		[Register ("getNumFd", "(Landroid/os/ParcelFileDescriptor;)I", "")]
		public static unsafe int GetNumFd (global::Android.OS.ParcelFileDescriptor? fdObj)
		{
			// Static and registered with an empty connector, so it has no callback and cannot be
			// overridden. The call goes straight to the Java static method through StaticMethods,
			// with no instance involved.
			const string __id = "getNumFd.(Landroid/os/ParcelFileDescriptor;)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((fdObj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fdObj).Handle);
				// The int result comes back by value. fdObj was passed by reference, so Java
				// worked on the same descriptor object the caller holds.
				var __result = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __result;
			} finally {
				GC.KeepAlive (fdObj);
			}
		}

		/// <summary>
		/// Cache for the getPageCount callback delegate; the handler below fills it on first use.
		/// </summary>
		static Delegate? cb_getPageCount_Lcom_seltetec_pdflib_PdfDocument_;
#pragma warning disable 0169
		static Delegate GetGetPageCount_Lcom_seltetec_pdflib_PdfDocument_Handler ()
		{
			if (cb_getPageCount_Lcom_seltetec_pdflib_PdfDocument_ == null)
				cb_getPageCount_Lcom_seltetec_pdflib_PdfDocument_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_GetPageCount_Lcom_seltetec_pdflib_PdfDocument_);
			return cb_getPageCount_Lcom_seltetec_pdflib_PdfDocument_;
		}

		/// <summary>
		/// Bridges Java's getPageCount on a managed subclass to the C# override and returns its int
		/// unchanged.
		/// </summary>
		static int n_GetPageCount_Lcom_seltetec_pdflib_PdfDocument_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.GetPageCount (doc);
		}
#pragma warning restore 0169

		/// <summary>
		/// The count comes back exactly as Java produced it; there is no range check on the managed
		/// side.
		/// </summary>
		[Register ("getPageCount", "(Lcom/seltetec/pdflib/PdfDocument;)I", "GetGetPageCount_Lcom_seltetec_pdflib_PdfDocument_Handler")]
		public virtual unsafe int GetPageCount (global::Com.Seltetec.Pdflib.PdfDocument? doc)
		{
			const string __id = "getPageCount.(Lcom/seltetec/pdflib/PdfDocument;)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageHeight' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageHeight_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate over n_GetPageHeight once; _JniMarshal_PPLI_I matches its env, this,
		/// object and int parameters and its int result.
		/// </summary>
		static Delegate GetGetPageHeight_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageHeight_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageHeight_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_GetPageHeight_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageHeight_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// index arrives as a plain int and is forwarded to the override without any check against
		/// the page count.
		/// </summary>
		static int n_GetPageHeight_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int index)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.GetPageHeight (doc, index);
		}
#pragma warning restore 0169

		[Register ("getPageHeight", "(Lcom/seltetec/pdflib/PdfDocument;I)I", "GetGetPageHeight_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe int GetPageHeight (global::Com.Seltetec.Pdflib.PdfDocument? doc, int index)
		{
			const string __id = "getPageHeight.(Lcom/seltetec/pdflib/PdfDocument;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageHeightPoint' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for getPageHeightPoint, following the cache-on-first-use rule of the other
		/// handlers.
		/// </summary>
		static Delegate GetGetPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_GetPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Forwards Java's call to the managed override of GetPageHeightPoint with the same doc and
		/// index.
		/// </summary>
		static int n_GetPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int index)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.GetPageHeightPoint (doc, index);
		}
#pragma warning restore 0169

		/// <summary>
		/// Has the same descriptor as GetPageHeight and differs only in the Java method name. The
		/// __id string is the only thing keeping the two apart, so a method copied from one to the
		/// other with its name left unchanged would call the wrong Java method.
		/// </summary>
		[Register ("getPageHeightPoint", "(Lcom/seltetec/pdflib/PdfDocument;I)I", "GetGetPageHeightPoint_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe int GetPageHeightPoint (global::Com.Seltetec.Pdflib.PdfDocument? doc, int index)
		{
			const string __id = "getPageHeightPoint.(Lcom/seltetec/pdflib/PdfDocument;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageLinks' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageLinks_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getPageLinks delegate once; _JniMarshal_PPLI_L matches an object and an int
		/// in, with an object out.
		/// </summary>
		static Delegate GetGetPageLinks_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageLinks_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageLinks_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_GetPageLinks_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageLinks_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Bridges Java's getPageLinks on a managed subclass to the C# override for the same
		/// pageIndex.
		/// </summary>
		static IntPtr n_GetPageLinks_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int pageIndex)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			// JavaList<Link>.ToLocalJniHandle turns the IList returned by the override into a
			// java.util.List reference that Java can use.
			return JavaList<global::Com.Seltetec.Pdflib.PdfDocument.Link>.ToLocalJniHandle (__this.GetPageLinks (doc, pageIndex));
		}
#pragma warning restore 0169

		/// <summary>
		/// java.util.List has no element type at the JNI level, so the Link element type in the C#
		/// result is asserted by this class rather than checked by Java.
		/// </summary>
		[Register ("getPageLinks", "(Lcom/seltetec/pdflib/PdfDocument;I)Ljava/util/List;", "GetGetPageLinks_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Seltetec.Pdflib.PdfDocument.Link>? GetPageLinks (global::Com.Seltetec.Pdflib.PdfDocument? doc, int pageIndex)
		{
			const string __id = "getPageLinks.(Lcom/seltetec/pdflib/PdfDocument;I)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (pageIndex);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// FromJniHandle wraps the returned java.util.List as an IList<Link> and, with
				// TransferLocalRef, takes over the local reference from the call.
				return JavaList<global::Com.Seltetec.Pdflib.PdfDocument.Link>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageSize' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageSize_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for getPageSize; the delegate is created on the first request and reused
		/// afterward.
		/// </summary>
		static Delegate GetGetPageSize_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageSize_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageSize_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_GetPageSize_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageSize_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Resolves this and doc, calls the managed GetPageSize, and converts the resulting Size
		/// into a local reference for Java.
		/// </summary>
		static IntPtr n_GetPageSize_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int index)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPageSize (doc, index));
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the library's own Size type from package com/seltetec/pdflib/util, mapped to
		/// Com.Seltetec.Pdflib.Util.Size rather than to any platform size type.
		/// </summary>
		[Register ("getPageSize", "(Lcom/seltetec/pdflib/PdfDocument;I)Lcom/seltetec/pdflib/util/Size;", "GetGetPageSize_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.Util.Size? GetPageSize (global::Com.Seltetec.Pdflib.PdfDocument? doc, int index)
		{
			const string __id = "getPageSize.(Lcom/seltetec/pdflib/PdfDocument;I)Lcom/seltetec/pdflib/util/Size;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (index);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The Size wrapper takes over the returned local reference, as the other
				// object-returning methods here do with theirs.
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.Util.Size> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageWidth' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageWidth_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for getPageWidth; the delegate shape and the caching rule match those of
		/// GetPageHeight's handler.
		/// </summary>
		static Delegate GetGetPageWidth_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageWidth_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageWidth_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_GetPageWidth_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageWidth_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Forwards Java's getPageWidth on a managed subclass to the override and returns its int.
		/// </summary>
		static int n_GetPageWidth_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int index)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.GetPageWidth (doc, index);
		}
#pragma warning restore 0169

		/// <summary>
		/// Shares its descriptor with GetPageHeight, GetPageHeightPoint and GetPageWidthPoint; only
		/// the Java method name in __id selects which of the four is called.
		/// </summary>
		[Register ("getPageWidth", "(Lcom/seltetec/pdflib/PdfDocument;I)I", "GetGetPageWidth_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe int GetPageWidth (global::Com.Seltetec.Pdflib.PdfDocument? doc, int index)
		{
			const string __id = "getPageWidth.(Lcom/seltetec/pdflib/PdfDocument;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getPageWidthPoint' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_getPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler for getPageWidthPoint, the last of the four methods here that take a document
		/// and an index and return an int.
		/// </summary>
		static Delegate GetGetPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			if (cb_getPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_getPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_GetPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_getPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Passes doc and index through unchanged to the managed GetPageWidthPoint.
		/// </summary>
		static int n_GetPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int index)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.GetPageWidthPoint (doc, index);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same argument layout as GetPageWidth: slot 0 holds the document handle and slot 1 holds
		/// the index.
		/// </summary>
		[Register ("getPageWidthPoint", "(Lcom/seltetec/pdflib/PdfDocument;I)I", "GetGetPageWidthPoint_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe int GetPageWidthPoint (global::Com.Seltetec.Pdflib.PdfDocument? doc, int index)
		{
			const string __id = "getPageWidthPoint.(Lcom/seltetec/pdflib/PdfDocument;I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='getTableOfContents' and count(parameter)=1 and parameter[1][@type='com.seltetec.pdflib.PdfDocument']]"
		static Delegate? cb_getTableOfContents_Lcom_seltetec_pdflib_PdfDocument_;
#pragma warning disable 0169
		/// <summary>
		/// Handler for getTableOfContents; _JniMarshal_PPL_L matches one object in and one object
		/// out.
		/// </summary>
		static Delegate GetGetTableOfContents_Lcom_seltetec_pdflib_PdfDocument_Handler ()
		{
			if (cb_getTableOfContents_Lcom_seltetec_pdflib_PdfDocument_ == null)
				cb_getTableOfContents_Lcom_seltetec_pdflib_PdfDocument_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetTableOfContents_Lcom_seltetec_pdflib_PdfDocument_);
			return cb_getTableOfContents_Lcom_seltetec_pdflib_PdfDocument_;
		}

		/// <summary>
		/// Bridges Java's getTableOfContents to the override and converts the returned
		/// IList&lt;Bookmark&gt; into a Java list reference.
		/// </summary>
		static IntPtr n_GetTableOfContents_Lcom_seltetec_pdflib_PdfDocument_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return JavaList<global::Com.Seltetec.Pdflib.PdfDocument.Bookmark>.ToLocalJniHandle (__this.GetTableOfContents (doc));
		}
#pragma warning restore 0169

		/// <summary>
		/// Each element wraps a PdfDocument$Bookmark, the nested class that the C# element type
		/// names. As with GetPageLinks, the element type is asserted by this class rather than
		/// checked at the JNI level.
		/// </summary>
		[Register ("getTableOfContents", "(Lcom/seltetec/pdflib/PdfDocument;)Ljava/util/List;", "GetGetTableOfContents_Lcom_seltetec_pdflib_PdfDocument_Handler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Seltetec.Pdflib.PdfDocument.Bookmark>? GetTableOfContents (global::Com.Seltetec.Pdflib.PdfDocument? doc)
		{
			const string __id = "getTableOfContents.(Lcom/seltetec/pdflib/PdfDocument;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The list wrapper takes over the returned local reference through
				// TransferLocalRef.
				return JavaList<global::Com.Seltetec.Pdflib.PdfDocument.Bookmark>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='mapPageCoordsToDevice' and count(parameter)=9 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='double'] and parameter[9][@type='double']]"
		static Delegate? cb_mapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLIIIIIIDD_L matches n_MapPageCoordsToDevice: env and this, the document,
		/// six ints and two doubles, with an object coming back.
		/// </summary>
		static Delegate GetMapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDDHandler ()
		{
			if (cb_mapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD == null)
				cb_mapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIIIIDD_L) n_MapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD);
			return cb_mapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD;
		}

		/// <summary>
		/// Receives all nine Java arguments in descriptor order and hands them to the managed
		/// override in the same order.
		/// </summary>
		static IntPtr n_MapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDD (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int pageIndex, int startX, int startY, int sizeX, int sizeY, int rotate, double pageX, double pageY)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			// The Point returned by the override becomes a new local reference for Java.
			return JNIEnv.ToLocalJniHandle (__this.MapPageCoordsToDevice (doc, pageIndex, startX, startY, sizeX, sizeY, rotate, pageX, pageY));
		}
#pragma warning restore 0169

		/// <summary>
		/// The descriptor IIIIIIDD lists six ints (pageIndex, startX, startY, sizeX, sizeY, rotate)
		/// followed by two doubles (pageX, pageY). The result is an android.graphics.Point.
		/// </summary>
		[Register ("mapPageCoordsToDevice", "(Lcom/seltetec/pdflib/PdfDocument;IIIIIIDD)Landroid/graphics/Point;", "GetMapPageCoordsToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIIDDHandler")]
		public virtual unsafe global::Android.Graphics.Point? MapPageCoordsToDevice (global::Com.Seltetec.Pdflib.PdfDocument? doc, int pageIndex, int startX, int startY, int sizeX, int sizeY, int rotate, double pageX, double pageY)
		{
			const string __id = "mapPageCoordsToDevice.(Lcom/seltetec/pdflib/PdfDocument;IIIIIIDD)Landroid/graphics/Point;";
			try {
				// Nine slots, one per Java parameter. JNI reads as many slots as the descriptor
				// lists, so the block size must match the descriptor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (pageIndex);
				__args [2] = new JniArgumentValue (startX);
				__args [3] = new JniArgumentValue (startY);
				__args [4] = new JniArgumentValue (sizeX);
				__args [5] = new JniArgumentValue (sizeY);
				__args [6] = new JniArgumentValue (rotate);
				// pageX and pageY are doubles, so these slots use the double overload of
				// JniArgumentValue. Passing int values here would pick the int overload, and Java
				// would read the wrong bits for its D parameters.
				__args [7] = new JniArgumentValue (pageX);
				__args [8] = new JniArgumentValue (pageY);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned Point and takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='mapRectToDevice' and count(parameter)=8 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='android.graphics.RectF']]"
		static Delegate? cb_mapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLIIIIIIL_L matches n_MapRectToDevice: the document, six ints, then one
		/// more object, the RectF, with an object back.
		/// </summary>
		static Delegate GetMapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_Handler ()
		{
			if (cb_mapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_ == null)
				cb_mapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIIIIL_L) n_MapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_);
			return cb_mapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_;
		}

		/// <summary>
		/// Resolves three references, this, doc and coords, all with DoNotTransfer, before calling
		/// the managed override.
		/// </summary>
		static IntPtr n_MapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int pageIndex, int startX, int startY, int sizeX, int sizeY, int rotate, IntPtr native_coords)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.RectF? coords = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_coords, JniHandleOwnership.DoNotTransfer);
			// The RectF returned by the override is converted into a new local reference for Java.
			return JNIEnv.ToLocalJniHandle (__this.MapRectToDevice (doc, pageIndex, startX, startY, sizeX, sizeY, rotate, coords));
		}
#pragma warning restore 0169

		/// <summary>
		/// Same six ints as MapPageCoordsToDevice, but the last parameter is an
		/// android.graphics.RectF object instead of two doubles, and the result is a RectF.
		/// </summary>
		[Register ("mapRectToDevice", "(Lcom/seltetec/pdflib/PdfDocument;IIIIIILandroid/graphics/RectF;)Landroid/graphics/RectF;", "GetMapRectToDevice_Lcom_seltetec_pdflib_PdfDocument_IIIIIILandroid_graphics_RectF_Handler")]
		public virtual unsafe global::Android.Graphics.RectF? MapRectToDevice (global::Com.Seltetec.Pdflib.PdfDocument? doc, int pageIndex, int startX, int startY, int sizeX, int sizeY, int rotate, global::Android.Graphics.RectF? coords)
		{
			const string __id = "mapRectToDevice.(Lcom/seltetec/pdflib/PdfDocument;IIIIIILandroid/graphics/RectF;)Landroid/graphics/RectF;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (pageIndex);
				__args [2] = new JniArgumentValue (startX);
				__args [3] = new JniArgumentValue (startY);
				__args [4] = new JniArgumentValue (sizeX);
				__args [5] = new JniArgumentValue (sizeY);
				__args [6] = new JniArgumentValue (rotate);
				// coords goes by handle, like doc, so Java receives the caller's RectF object
				// itself.
				__args [7] = new JniArgumentValue ((coords == null) ? IntPtr.Zero : ((global::Java.Lang.Object) coords).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both doc and coords have handles sitting in __args during the call, so both are
				// kept alive until it ends.
				GC.KeepAlive (doc);
				GC.KeepAlive (coords);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='newDocument' and count(parameter)=1 and parameter[1][@type='android.os.ParcelFileDescriptor']]"
		static Delegate? cb_newDocument_Landroid_os_ParcelFileDescriptor_;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the file-descriptor overload of newDocument; its field name suffix names the
		/// ParcelFileDescriptor parameter to keep it apart from the other three newDocument
		/// overloads.
		/// </summary>
		static Delegate GetNewDocument_Landroid_os_ParcelFileDescriptor_Handler ()
		{
			if (cb_newDocument_Landroid_os_ParcelFileDescriptor_ == null)
				cb_newDocument_Landroid_os_ParcelFileDescriptor_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_NewDocument_Landroid_os_ParcelFileDescriptor_);
			return cb_newDocument_Landroid_os_ParcelFileDescriptor_;
		}

		/// <summary>
		/// Bridges Java's newDocument(ParcelFileDescriptor) on a managed subclass to the override
		/// and hands the new document back as a local reference.
		/// </summary>
		static IntPtr n_NewDocument_Landroid_os_ParcelFileDescriptor_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fd)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.ParcelFileDescriptor? fd = global::Java.Lang.Object.GetObject<global::Android.OS.ParcelFileDescriptor> (native_fd, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.NewDocument (fd));
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes the file descriptor by handle. It is not closed or disposed here; fd is only kept
		/// alive until the call returns.
		/// </summary>
		[Register ("newDocument", "(Landroid/os/ParcelFileDescriptor;)Lcom/seltetec/pdflib/PdfDocument;", "GetNewDocument_Landroid_os_ParcelFileDescriptor_Handler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.PdfDocument? NewDocument (global::Android.OS.ParcelFileDescriptor? fd)
		{
			const string __id = "newDocument.(Landroid/os/ParcelFileDescriptor;)Lcom/seltetec/pdflib/PdfDocument;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((fd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fd).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The new PdfDocument comes back as a local reference that the wrapper takes over.
				// This is the doc value that the page, metadata and render methods take.
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (fd);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='newDocument' and count(parameter)=2 and parameter[1][@type='android.os.ParcelFileDescriptor'] and parameter[2][@type='java.lang.String']]"
		static Delegate? cb_newDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler for newDocument(ParcelFileDescriptor, String); _JniMarshal_PPLL_L matches its
		/// two object references in and one object reference out.
		/// </summary>
		static Delegate GetNewDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_Handler ()
		{
			if (cb_newDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_ == null)
				cb_newDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_NewDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_);
			return cb_newDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_;
		}

		/// <summary>
		/// Unlike object parameters, the password is not wrapped as a peer: it is read out as a C#
		/// string.
		/// </summary>
		static IntPtr n_NewDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fd, IntPtr native_password)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.ParcelFileDescriptor? fd = global::Java.Lang.Object.GetObject<global::Android.OS.ParcelFileDescriptor> (native_fd, JniHandleOwnership.DoNotTransfer);
			// JNIEnv.GetString reads the Java string into a managed string and leaves the caller's
			// reference with the caller.
			string? password = JNIEnv.GetString (native_password, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.NewDocument (fd, password));
		}
#pragma warning restore 0169

		[Register ("newDocument", "(Landroid/os/ParcelFileDescriptor;Ljava/lang/String;)Lcom/seltetec/pdflib/PdfDocument;", "GetNewDocument_Landroid_os_ParcelFileDescriptor_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.PdfDocument? NewDocument (global::Android.OS.ParcelFileDescriptor? fd, string? password)
		{
			// Java selects among the four newDocument overloads only by descriptor, so the __id
			// string decides which Java method runs.
			const string __id = "newDocument.(Landroid/os/ParcelFileDescriptor;Ljava/lang/String;)Lcom/seltetec/pdflib/PdfDocument;";
			// The Java string is created before the try block so that the finally clause releases
			// it whether the call returns or throws.
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((fd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fd).Handle);
				__args [1] = new JniArgumentValue (native_password);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the password's local reference; the fd wrapper is only kept alive, since
				// its reference belongs to the wrapper.
				JNIEnv.DeleteLocalRef (native_password);
				GC.KeepAlive (fd);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='newDocument' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		static Delegate? cb_newDocument_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Handler for newDocument(byte[]); arrayB in the name stands for the [B descriptor, a Java
		/// byte array.
		/// </summary>
		static Delegate GetNewDocument_arrayBHandler ()
		{
			if (cb_newDocument_arrayB == null)
				cb_newDocument_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_NewDocument_arrayB);
			return cb_newDocument_arrayB;
		}

		/// <summary>
		/// Java's byte array is read into a managed byte[] for the override. After the override
		/// returns, the managed contents are written back into the Java array, so any changes the
		/// override made to data show up on the Java side.
		/// </summary>
		static IntPtr n_NewDocument_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_data)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			var __ret = JNIEnv.ToLocalJniHandle (__this.NewDocument (data));
			// The write-back happens after the result handle is made, and it is skipped when Java
			// passed no array.
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
			return __ret;
		}
#pragma warning restore 0169

		[Register ("newDocument", "([B)Lcom/seltetec/pdflib/PdfDocument;", "GetNewDocument_arrayBHandler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.PdfDocument? NewDocument (byte[]? data)
		{
			const string __id = "newDocument.([B)Lcom/seltetec/pdflib/PdfDocument;";
			// NewArray creates a Java byte[] holding data's bytes, and that Java array is what
			// slot 0 carries.
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_data);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Copies Java's array back into data so that bytes Java changed are mirrored, then
				// frees the local reference. When data is null no array was created, so both steps
				// are skipped. For a 1024-byte data, both arrays hold 1024 bytes and the copy-back
				// overwrites all 1024 of them.
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Keeps the caller's array reachable until the copy-back has finished.
				GC.KeepAlive (data);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='newDocument' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='java.lang.String']]"
		static Delegate? cb_newDocument_arrayBLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler for newDocument(byte[], String), the last of the four newDocument overloads.
		/// </summary>
		static Delegate GetNewDocument_arrayBLjava_lang_String_Handler ()
		{
			if (cb_newDocument_arrayBLjava_lang_String_ == null)
				cb_newDocument_arrayBLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_NewDocument_arrayBLjava_lang_String_);
			return cb_newDocument_arrayBLjava_lang_String_;
		}

		/// <summary>
		/// Combines the two patterns above: the array is read and later written back, while the
		/// password is only read.
		/// </summary>
		static IntPtr n_NewDocument_arrayBLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_data, IntPtr native_password)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			string? password = JNIEnv.GetString (native_password, JniHandleOwnership.DoNotTransfer);
			var __ret = JNIEnv.ToLocalJniHandle (__this.NewDocument (data, password));
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
			return __ret;
		}
#pragma warning restore 0169

		[Register ("newDocument", "([BLjava/lang/String;)Lcom/seltetec/pdflib/PdfDocument;", "GetNewDocument_arrayBLjava_lang_String_Handler")]
		public virtual unsafe global::Com.Seltetec.Pdflib.PdfDocument? NewDocument (byte[]? data, string? password)
		{
			const string __id = "newDocument.([BLjava/lang/String;)Lcom/seltetec/pdflib/PdfDocument;";
			// Two local references are made before the call, the array first and then the string.
			IntPtr native_data = JNIEnv.NewArray (data);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_data);
				__args [1] = new JniArgumentValue (native_password);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (data != null) {
					// The copy-back must come before DeleteLocalRef, since the array handle cannot
					// be used once it is deleted.
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Deleted unconditionally, whereas the array above is deleted only when data was
				// non-null.
				JNIEnv.DeleteLocalRef (native_password);
				GC.KeepAlive (data);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='openPage' and count(parameter)=2 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int']]"
		static Delegate? cb_openPage_Lcom_seltetec_pdflib_PdfDocument_I;
#pragma warning disable 0169
		static Delegate GetOpenPage_Lcom_seltetec_pdflib_PdfDocument_IHandler ()
		{
			// The delegate type _JniMarshal_PPLI_J ends in J because this overload returns a Java
			// long rather than an object.
			if (cb_openPage_Lcom_seltetec_pdflib_PdfDocument_I == null)
				cb_openPage_Lcom_seltetec_pdflib_PdfDocument_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_J) n_OpenPage_Lcom_seltetec_pdflib_PdfDocument_I);
			return cb_openPage_Lcom_seltetec_pdflib_PdfDocument_I;
		}

		/// <summary>
		/// Returns the override's long to Java unchanged.
		/// </summary>
		static long n_OpenPage_Lcom_seltetec_pdflib_PdfDocument_I (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int pageIndex)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return __this.OpenPage (doc, pageIndex);
		}
#pragma warning restore 0169

		/// <summary>
		/// The descriptor ends in J, a Java long, so the call uses InvokeVirtualInt64Method and the
		/// C# result is long. No method in this class takes that value back as a parameter.
		/// </summary>
		[Register ("openPage", "(Lcom/seltetec/pdflib/PdfDocument;I)J", "GetOpenPage_Lcom_seltetec_pdflib_PdfDocument_IHandler")]
		public virtual unsafe long OpenPage (global::Com.Seltetec.Pdflib.PdfDocument? doc, int pageIndex)
		{
			const string __id = "openPage.(Lcom/seltetec/pdflib/PdfDocument;I)J";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (pageIndex);
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='openPage' and count(parameter)=3 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		static Delegate? cb_openPage_Lcom_seltetec_pdflib_PdfDocument_II;
#pragma warning disable 0169
		static Delegate GetOpenPage_Lcom_seltetec_pdflib_PdfDocument_IIHandler ()
		{
			// Handler for the range overload of openPage; its result is an object (a long array),
			// hence _L in the delegate type.
			if (cb_openPage_Lcom_seltetec_pdflib_PdfDocument_II == null)
				cb_openPage_Lcom_seltetec_pdflib_PdfDocument_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_L) n_OpenPage_Lcom_seltetec_pdflib_PdfDocument_II);
			return cb_openPage_Lcom_seltetec_pdflib_PdfDocument_II;
		}

		/// <summary>
		/// NewArray turns the override's long[] into a new Java long array for the caller; [J in
		/// the descriptor is JNI notation for long[].
		/// </summary>
		static IntPtr n_OpenPage_Lcom_seltetec_pdflib_PdfDocument_II (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, int fromIndex, int toIndex)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.OpenPage (doc, fromIndex, toIndex));
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (…;II)[J: a document, then fromIndex and toIndex, with a long[] result.
		/// </summary>
		[Register ("openPage", "(Lcom/seltetec/pdflib/PdfDocument;II)[J", "GetOpenPage_Lcom_seltetec_pdflib_PdfDocument_IIHandler")]
		public virtual unsafe long[]? OpenPage (global::Com.Seltetec.Pdflib.PdfDocument? doc, int fromIndex, int toIndex)
		{
			const string __id = "openPage.(Lcom/seltetec/pdflib/PdfDocument;II)[J";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (fromIndex);
				// For example, fromIndex 2 and toIndex 4 travel as 2 in slot 1 and 4 in slot 2.
				// The length of the returned array is decided by Java.
				__args [2] = new JniArgumentValue (toIndex);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// GetArray reads the returned Java long[] into a managed array and, with
				// TransferLocalRef, releases the Java reference.
				return (long[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (long));
			} finally {
				GC.KeepAlive (doc);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='renderPage' and count(parameter)=7 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='android.view.Surface'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		static Delegate? cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII;
#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PPLLIIIII_V matches n_RenderPage: two object references (doc and surface),
		/// five ints, and no result.
		/// </summary>
		static Delegate GetRenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIHandler ()
		{
			if (cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII == null)
				cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIIII_V) n_RenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII);
			return cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII;
		}

		/// <summary>
		/// Resolves three references, this, doc and surface, without taking ownership of any of
		/// them, then calls the managed override.
		/// </summary>
		static void n_RenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_surface, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.Surface? surface = global::Java.Lang.Object.GetObject<global::Android.Views.Surface> (native_surface, JniHandleOwnership.DoNotTransfer);
			__this.RenderPage (doc, surface, pageIndex, startX, startY, drawSizeX, drawSizeY);
		}
#pragma warning restore 0169

		/// <summary>
		/// Seven arguments in descriptor order: the document, the target Surface, the page index,
		/// then startX, startY, drawSizeX and drawSizeY, matching IIIII.
		/// </summary>
		[Register ("renderPage", "(Lcom/seltetec/pdflib/PdfDocument;Landroid/view/Surface;IIIII)V", "GetRenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIHandler")]
		public virtual unsafe void RenderPage (global::Com.Seltetec.Pdflib.PdfDocument? doc, global::Android.Views.Surface? surface, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY)
		{
			const string __id = "renderPage.(Lcom/seltetec/pdflib/PdfDocument;Landroid/view/Surface;IIIII)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				// surface goes by handle, so Java draws into the caller's Surface object; the
				// KeepAlive calls in the finally block hold both wrappers until Java returns.
				__args [1] = new JniArgumentValue ((surface == null) ? IntPtr.Zero : ((global::Java.Lang.Object) surface).Handle);
				__args [2] = new JniArgumentValue (pageIndex);
				__args [3] = new JniArgumentValue (startX);
				__args [4] = new JniArgumentValue (startY);
				__args [5] = new JniArgumentValue (drawSizeX);
				__args [6] = new JniArgumentValue (drawSizeY);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
				GC.KeepAlive (surface);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='renderPage' and count(parameter)=8 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='android.view.Surface'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='boolean']]"
		static Delegate? cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the renderPage overload ending in Z, a Java boolean; its delegate type ends
		/// in Z_V for the same reason.
		/// </summary>
		static Delegate GetRenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZHandler ()
		{
			if (cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ == null)
				cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIIIIZ_V) n_RenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ);
			return cb_renderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ;
		}

		/// <summary>
		/// renderAnnot arrives as a C# bool and is passed to the override along with the seven
		/// shared arguments.
		/// </summary>
		static void n_RenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_surface, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY, bool renderAnnot)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.Surface? surface = global::Java.Lang.Object.GetObject<global::Android.Views.Surface> (native_surface, JniHandleOwnership.DoNotTransfer);
			__this.RenderPage (doc, surface, pageIndex, startX, startY, drawSizeX, drawSizeY, renderAnnot);
		}
#pragma warning restore 0169

		/// <summary>
		/// Adds a trailing boolean renderAnnot. The seven shared slots keep the same order as in
		/// the shorter overload.
		/// </summary>
		[Register ("renderPage", "(Lcom/seltetec/pdflib/PdfDocument;Landroid/view/Surface;IIIIIZ)V", "GetRenderPage_Lcom_seltetec_pdflib_PdfDocument_Landroid_view_Surface_IIIIIZHandler")]
		public virtual unsafe void RenderPage (global::Com.Seltetec.Pdflib.PdfDocument? doc, global::Android.Views.Surface? surface, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY, bool renderAnnot)
		{
			const string __id = "renderPage.(Lcom/seltetec/pdflib/PdfDocument;Landroid/view/Surface;IIIIIZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue ((surface == null) ? IntPtr.Zero : ((global::Java.Lang.Object) surface).Handle);
				__args [2] = new JniArgumentValue (pageIndex);
				__args [3] = new JniArgumentValue (startX);
				__args [4] = new JniArgumentValue (startY);
				__args [5] = new JniArgumentValue (drawSizeX);
				__args [6] = new JniArgumentValue (drawSizeY);
				// The bool uses the boolean overload of JniArgumentValue, matching Z in the
				// descriptor.
				__args [7] = new JniArgumentValue (renderAnnot);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
				GC.KeepAlive (surface);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='renderPageBitmap' and count(parameter)=7 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='android.graphics.Bitmap'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		static Delegate? cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII;
#pragma warning disable 0169
		/// <summary>
		/// Handler for renderPageBitmap; it has the same delegate shape as RenderPage's, with a
		/// Bitmap in place of the Surface.
		/// </summary>
		static Delegate GetRenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIHandler ()
		{
			if (cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII == null)
				cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIIII_V) n_RenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII);
			return cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII;
		}

		/// <summary>
		/// Bridges Java's renderPageBitmap on a managed subclass, resolving the Bitmap peer without
		/// taking ownership of it.
		/// </summary>
		static void n_RenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_bitmap, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap? bitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_bitmap, JniHandleOwnership.DoNotTransfer);
			__this.RenderPageBitmap (doc, bitmap, pageIndex, startX, startY, drawSizeX, drawSizeY);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same layout as RenderPage, except that slot 1 carries an android.graphics.Bitmap. The
		/// Bitmap is passed by reference, so whatever Java writes into it is visible through the
		/// caller's object.
		/// </summary>
		[Register ("renderPageBitmap", "(Lcom/seltetec/pdflib/PdfDocument;Landroid/graphics/Bitmap;IIIII)V", "GetRenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIHandler")]
		public virtual unsafe void RenderPageBitmap (global::Com.Seltetec.Pdflib.PdfDocument? doc, global::Android.Graphics.Bitmap? bitmap, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY)
		{
			const string __id = "renderPageBitmap.(Lcom/seltetec/pdflib/PdfDocument;Landroid/graphics/Bitmap;IIIII)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				__args [2] = new JniArgumentValue (pageIndex);
				__args [3] = new JniArgumentValue (startX);
				__args [4] = new JniArgumentValue (startY);
				__args [5] = new JniArgumentValue (drawSizeX);
				__args [6] = new JniArgumentValue (drawSizeY);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
				GC.KeepAlive (bitmap);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='renderPageBitmap' and count(parameter)=8 and parameter[1][@type='com.seltetec.pdflib.PdfDocument'] and parameter[2][@type='android.graphics.Bitmap'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='boolean']]"
		static Delegate? cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ;
#pragma warning disable 0169
		/// <summary>
		/// Handler for the renderPageBitmap overload with the trailing boolean.
		/// </summary>
		static Delegate GetRenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZHandler ()
		{
			if (cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ == null)
				cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIIIIZ_V) n_RenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ);
			return cb_renderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ;
		}

		/// <summary>
		/// Hands all eight Java arguments, renderAnnot included, to the managed override in
		/// descriptor order.
		/// </summary>
		static void n_RenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_bitmap, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY, bool renderAnnot)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Seltetec.Pdflib.PdfDocument? doc = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap? bitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_bitmap, JniHandleOwnership.DoNotTransfer);
			__this.RenderPageBitmap (doc, bitmap, pageIndex, startX, startY, drawSizeX, drawSizeY, renderAnnot);
		}
#pragma warning restore 0169

		/// <summary>
		/// Eight slots: the seven of the shorter overload plus renderAnnot as a boolean.
		/// </summary>
		[Register ("renderPageBitmap", "(Lcom/seltetec/pdflib/PdfDocument;Landroid/graphics/Bitmap;IIIIIZ)V", "GetRenderPageBitmap_Lcom_seltetec_pdflib_PdfDocument_Landroid_graphics_Bitmap_IIIIIZHandler")]
		public virtual unsafe void RenderPageBitmap (global::Com.Seltetec.Pdflib.PdfDocument? doc, global::Android.Graphics.Bitmap? bitmap, int pageIndex, int startX, int startY, int drawSizeX, int drawSizeY, bool renderAnnot)
		{
			const string __id = "renderPageBitmap.(Lcom/seltetec/pdflib/PdfDocument;Landroid/graphics/Bitmap;IIIIIZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				__args [2] = new JniArgumentValue (pageIndex);
				__args [3] = new JniArgumentValue (startX);
				__args [4] = new JniArgumentValue (startY);
				__args [5] = new JniArgumentValue (drawSizeX);
				__args [6] = new JniArgumentValue (drawSizeY);
				// renderAnnot goes in the last slot to match the Z at the end of the descriptor.
				__args [7] = new JniArgumentValue (renderAnnot);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (doc);
				GC.KeepAlive (bitmap);
			}
		}

		static Delegate? cb_resetDpi;
#pragma warning disable 0169
		/// <summary>
		/// Handler for resetDpi; _JniMarshal_PP_V means only env and this go in, and nothing comes
		/// back.
		/// </summary>
		static Delegate GetResetDpiHandler ()
		{
			if (cb_resetDpi == null)
				cb_resetDpi = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetDpi);
			return cb_resetDpi;
		}

		/// <summary>
		/// Runs the managed override of ResetDpi when Java calls resetDpi on a managed subclass.
		/// </summary>
		static void n_ResetDpi (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Seltetec.Pdflib.PdfCore __this = global::Java.Lang.Object.GetObject<global::Com.Seltetec.Pdflib.PdfCore> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ResetDpi ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.seltetec.pdflib']/class[@name='PdfCore']/method[@name='resetDpi' and count(parameter)=0]"
		[Register ("resetDpi", "()V", "GetResetDpiHandler")]
		public virtual unsafe void ResetDpi ()
		{
			// Takes no arguments, so the argument pointer is null and there is no object to keep
			// alive. Java's resetDpi decides what value Dpi reads afterward.
			const string __id = "resetDpi.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

	}
}
