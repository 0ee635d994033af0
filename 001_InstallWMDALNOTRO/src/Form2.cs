/*
 * Shows a licence dialog: a read-only scrolling text box holding the agreement, with two buttons
 * that report the user's choice through DialogResult. The constructor builds the controls in
 * InitializeComponent and only then fills the text box, because the box does not exist before that
 * call. Accept maps to DialogResult.OK and Reject to DialogResult.Cancel. When the form is shown
 * with ShowDialog, assigning DialogResult closes it and ShowDialog returns that value to the
 * caller. Dispose releases the components container before passing control to the base form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Install_WM_DALNOTRO
{
	/// <summary>
	/// The dialog has a fixed 240 by 294 client area, with no close box and no minimize box, so the
	/// user answers through the two buttons.
	/// </summary>
	public class Form2 : Form
	{
		/// <summary>
		/// Container for designer components that are not controls; Dispose releases it only when
		/// it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonReject;
		/// <summary>
		/// Holds the agreement text. It is read-only, so the user can scroll and select the text
		/// but cannot edit it.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;

		public Form2()
		{
			// This call must come first because it creates textBox1. If the two lines were
			// swapped, the assignment below would throw NullReferenceException.
			InitializeComponent();
			// The agreement is one literal with no newline characters; sections are separated only
			// by double spaces, so the multiline box wraps the whole text as a single paragraph.
			textBox1.Text = "SOFTWARE LICENSE AGREEMENT  PLEASE READ THIS SOFTWARE LICENSE AGREEMENT CAREFULLY BEFORE DOWNLOADING OR USING THE SOFTWARE.  BY CLICKING ON THE 'ACCEPT' BUTTON, OPENING THE PACKAGE, DOWNLOADING THE PRODUCT, OR USING THE EQUIPMENT THAT CONTAINS THIS PRODUCT, YOU ARE CONSENTING TO BE BOUND BY THIS AGREEMENT. IF YOU DO NOT AGREE TO ALL OF THE TERMS OF THIS AGREEMENT, CLICK THE 'DO NOT ACCEPT' BUTTON AND THE INSTALLATION PROCESS WILL NOT CONTINUE, RETURN THE PRODUCT TO THE PLACE OF PURCHASE FOR A FULL REFUND, OR DO NOT DOWNLOAD THE PRODUCT.  Single User License Grant: Renrefen Inc. ('Renrefen') and its suppliers grant to Customer ('Customer') a nonexclusive and nontransferable license to use the Renrefen software ('Software') in object code form solely on a single central processing unit owned or leased by Customer or otherwise embedded in equipment provided by Renrefen.  Multiple-Users License Grant: Renrefen Inc. ('Renrefen') and its suppliers grant to Customer ('Customer') a nonexclusive and nontransferable license to use the Renrefen software ('Software') in object code form: (i) installed in a single location on a hard disk or other storage device of up to the number of computers owned or leased by Customer for which Customer has paid a license fee ('Permitted Number of Computers'); or (ii) provided the Software is configured for network use, installed on a single file server for use on a single local area network for either (but not both) of the following purposes: (a) permanent installation onto a hard disk or other storage device of up to the Permitted Number of Computers; or (b) use of the Software over such network, provided the number of computers connected to the server does not exceed the Permitted Number of Computers. Customer may only use the programs contained in the Software (i) for which Customer has paid a license fee (or in the case of an evaluation copy, those programs Customer is authorized to evaluate) and (ii) for which Customer has received a product authorization key ('PAK'). Customer grants to Renrefen or its independent accountants the right to examine its books, records and accounts during Customer's normal business hours to verify compliance with the above provisions. In the event such audit discloses that the Permitted Number of Computers is exceeded, Customer shall promptly pay to Renrefen the appropriate licensee fee for the additional computers or users. At Renrefen's option, Renrefen may terminate this license for failure to pay the required license fee.  Customer may make one (1) archival copy of the Software provided Customer affixes to such copy all copyright, confidentiality, and proprietary notices that appear on the original.  EXCEPT AS EXPRESSLY AUTHORIZED ABOVE, CUSTOMER SHALL NOT: COPY, IN WHOLE OR IN PART, SOFTWARE OR DOCUMENTATION; MODIFY THE SOFTWARE; REVERSE COMPILE OR REVERSE ASSEMBLE ALL OR ANY PORTION OF THE SOFTWARE; OR RENT, LEASE, DISTRIBUTE, SELL, OR CREATE DERIVATIVE WORKS OF THE SOFTWARE.  Customer agrees that aspects of the licensed materials, including the specific design and structure of individual programs, constitute trade secrets and/or copyrighted material of Renrefen. Customer agrees not to disclose, provide, or otherwise make available such trade secrets or copyrighted material in any form to any third party without the prior written consent of Renrefen. Customer agrees to implement reasonable security measures to protect such trade secrets and copyrighted material. Title to Software and documentation shall remain solely with Renrefen.  LIMITED WARRANTY. Renrefen warrants that for a period of ninety (90) days from the date of shipment from Renrefen: (i) the media on which the Software is furnished will be free of defects in materials and workmanship under normal use; and (ii) the Software substantially conforms to its published specifications. Except for the foregoing, the Software is provided AS IS. This limited warranty extends only to Customer as the original licensee. Customer's exclusive remedy and the entire liability of Renrefen and its suppliers under this limited warranty will be, at Melbelix or its service center's option, repair, replacement, or refund of the Software if reported (or, upon request, returned) to the party supplying the Software to Customer. In no event does Renrefen warrant that the Software is error free or that Customer will be able to operate the Software without problems or interruptions.  This warranty does not apply if the software (a) has been altered, except by Renrefen, (b) has not been installed, operated, repaired, or maintained in accordance with instructions supplied by Renrefen, (c) has been subjected to abnormal physical or electrical stress, misuse, negligence, or accident, or (d) is used in ultrahazardous activities.  DISCLAIMER. EXCEPT AS SPECIFIED IN THIS WARRANTY, ALL EXPRESS OR IMPLIED CONDITIONS, REPRESENTATIONS, AND WARRANTIES INCLUDING, WITHOUT LIMITATION, ANY IMPLIED WARRANTY OF MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE, NONINFRINGEMENT OR ARISING FROM A COURSE OF DEALING, USAGE, OR TRADE PRACTICE, ARE HEREBY EXCLUDED TO THE EXTENT ALLOWED BY APPLICABLE LAW.  IN NO EVENT WILL RENREFEN OR ITS SUPPLIERS BE LIABLE FOR ANY LOST REVENUE, PROFIT, OR DATA, OR FOR SPECIAL, INDIRECT, CONSEQUENTIAL, INCIDENTAL, OR PUNITIVE DAMAGES HOWEVER CAUSED AND REGARDLESS OF THE THEORY OF LIABILITY ARISING OUT OF THE USE OF OR INABILITY TO USE THE SOFTWARE EVEN IF CISCO OR ITS SUPPLIERS HAVE BEEN ADVISED OF THE POSSIBILITY OF SUCH DAMAGES. In no event shall Renrefen's or its suppliers' liability to Customer, whether in contract, tort (including negligence), or otherwise, exceed the price paid by Customer. The foregoing limitations shall apply even if the above-stated warranty fails of its essential purpose. SOME STATES DO NOT ALLOW LIMITATION OR EXCLUSION OF LIABILITY FOR CONSEQUENTIAL OR INCIDENTAL DAMAGES.  The above warranty DOES NOT apply to any beta software, any free of charge versions, any software made available for testing or demonstration purposes, any temporary software modules or any software for which Renrefen does not receive a license fee. All such software products are provided AS IS without any warranty whatsoever.  The above warranty also does not apply to any mapping service, internet connection type or quality, or hardware device that the software might operate on.  These areas are the responsibility of the manufacturers of those components and Renrefen has no responsibility for them, or for maintaining the use of them.  This License is effective until terminated. Customer may terminate this License at any time by destroying all copies of Software including any documentation. This License will terminate immediately without notice from Renrefen if Customer fails to comply with any provision of this License. Upon termination, Customer must destroy all copies of Software.  Software, including technical data, is subject to U.S. export control laws, including the U.S. Export Administration Act and its associated regulations, and may be subject to export or import regulations in other countries. Customer agrees to comply strictly with all such regulations and acknowledges that it has the responsibility to obtain licenses to export, re-export, or import Software.  This License shall be governed by and construed in accordance with the laws of the United Kingdom,  as if performed wholly within the United Kingdom and without giving effect to the principles of conflict of law. If any portion hereof is found to be void or unenforceable, the remaining provisions of this License shall remain in full force and effect. This License constitutes the entire License between the parties with respect to the use of the Software.";
		}

		/// <summary>
		/// On a form shown with ShowDialog, setting DialogResult to OK hides the form and makes
		/// ShowDialog return OK to the caller.
		/// </summary>
		private void buttonAccept_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Reports rejection as Cancel, which is what the caller gets from ShowDialog instead of
		/// OK.
		/// </summary>
		private void buttonReject_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Managed components are released only when disposing is true, meaning an explicit Dispose
		/// call rather than finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs whether or not disposing is true, so the base form can release its own controls
			// and window handle.
			base.Dispose(disposing);
		}

		/// <summary>
		/// SuspendLayout defers layout until ResumeLayout(false) at the end, so positions are
		/// applied without relayout after each property set. The text box sits at (3,3) and is 244
		/// high, so its bottom edge is at 247. Both buttons start at y 257 and are 30 high, so they
		/// end at 287, inside the 294-pixel client height. Because they are anchored to the bottom,
		/// they keep that gap if the form is resized. AutoScaleMode.Dpi with a 96 by 96 base scales
		/// everything by the actual DPI divided by 96; at 192 DPI, for example, every size and
		/// position doubles. ControlBox is false, so the title bar shows no close button.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonAccept = new System.Windows.Forms.Button();
			this.buttonReject = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonAccept.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonAccept.Location = new System.Drawing.Point(11, 257);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(72, 30);
			this.buttonAccept.TabIndex = 1;
			this.buttonAccept.Text = "Accept";
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// buttonReject
			// 
			this.buttonReject.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonReject.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonReject.Location = new System.Drawing.Point(157, 257);
			this.buttonReject.Name = "buttonReject";
			this.buttonReject.Size = new System.Drawing.Size(72, 30);
			this.buttonReject.TabIndex = 2;
			this.buttonReject.Text = "Reject";
			this.buttonReject.Click += new System.EventHandler(this.buttonReject_Click);
			// 
			// textBox1
			// 
			this.textBox1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(3, 3);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(234, 244);
			this.textBox1.TabIndex = 3;
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.buttonReject);
			this.Controls.Add(this.buttonAccept);
			this.Controls.Add(this.textBox1);
			this.MinimizeBox = false;
			this.Name = "Form2";
			this.Text = "Licence Agreement";
			this.ResumeLayout(false);
		}
	}
}
