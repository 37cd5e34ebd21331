using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Syrenor.Lib.Controls;
[DesignerGenerated]
public class ucAZBar : DevExpress.XtraEditors.XtraUserControl
{
	private IContainer components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnZ;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnW;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnV;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnU;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnT;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnS;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnR;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnQ;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnP;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnH;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnG;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnI;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnE;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnF;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnC;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnD;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnB;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnO;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnN;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnM;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnK;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnL;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnJ;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnA;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ImageList _imlButtons;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.SimpleButton _btnClear;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DevExpress.XtraEditors.LabelControl _lblSelected;

	private string _selectedLetter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ButtonPressedEventHandler ButtonPressedEvent;

	public delegate void ButtonPressedEventHandler(string letterPressed);

	public ucAZBar()
	{
		base.Load += ucAZBar_Load;
		InitializeComponent();
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(ucAZBar));
		btnZ = new DevExpress.XtraEditors.SimpleButton();
		btnY = new DevExpress.XtraEditors.SimpleButton();
		btnX = new DevExpress.XtraEditors.SimpleButton();
		btnW = new DevExpress.XtraEditors.SimpleButton();
		btnV = new DevExpress.XtraEditors.SimpleButton();
		btnU = new DevExpress.XtraEditors.SimpleButton();
		btnT = new DevExpress.XtraEditors.SimpleButton();
		btnS = new DevExpress.XtraEditors.SimpleButton();
		btnR = new DevExpress.XtraEditors.SimpleButton();
		btnQ = new DevExpress.XtraEditors.SimpleButton();
		btnP = new DevExpress.XtraEditors.SimpleButton();
		btnH = new DevExpress.XtraEditors.SimpleButton();
		btnG = new DevExpress.XtraEditors.SimpleButton();
		btnI = new DevExpress.XtraEditors.SimpleButton();
		btnE = new DevExpress.XtraEditors.SimpleButton();
		btnF = new DevExpress.XtraEditors.SimpleButton();
		btnC = new DevExpress.XtraEditors.SimpleButton();
		btnD = new DevExpress.XtraEditors.SimpleButton();
		btnB = new DevExpress.XtraEditors.SimpleButton();
		btnO = new DevExpress.XtraEditors.SimpleButton();
		btnN = new DevExpress.XtraEditors.SimpleButton();
		btnM = new DevExpress.XtraEditors.SimpleButton();
		btnK = new DevExpress.XtraEditors.SimpleButton();
		btnL = new DevExpress.XtraEditors.SimpleButton();
		btnJ = new DevExpress.XtraEditors.SimpleButton();
		btnA = new DevExpress.XtraEditors.SimpleButton();
		imlButtons = new ImageList();
		btnClear = new DevExpress.XtraEditors.SimpleButton();
		lblSelected = new DevExpress.XtraEditors.LabelControl();
		base.SuspendLayout();
		btnZ.Location = new global::System.Drawing.Point(602, 3);
		btnZ.Name = ac.du(1903631089);
		btnZ.Size = new global::System.Drawing.Size(24, 23);
		btnZ.TabIndex = 52;
		btnZ.Text = ac.du(1903631098);
		btnY.Location = new global::System.Drawing.Point(578, 3);
		btnY.Name = ac.du(1903631074);
		btnY.Size = new global::System.Drawing.Size(24, 23);
		btnY.TabIndex = 51;
		btnY.Text = ac.du(1903631063);
		btnX.Location = new global::System.Drawing.Point(554, 3);
		btnX.Name = ac.du(1903631071);
		btnX.Size = new global::System.Drawing.Size(24, 23);
		btnX.TabIndex = 50;
		btnX.Text = ac.du(1903631040);
		btnW.Location = new global::System.Drawing.Point(530, 3);
		btnW.Name = ac.du(1903631048);
		btnW.Size = new global::System.Drawing.Size(24, 23);
		btnW.TabIndex = 49;
		btnW.Text = ac.du(1903631037);
		btnV.Location = new global::System.Drawing.Point(506, 3);
		btnV.Name = ac.du(1903631013);
		btnV.Size = new global::System.Drawing.Size(24, 23);
		btnV.TabIndex = 48;
		btnV.Text = ac.du(1903631022);
		btnU.Location = new global::System.Drawing.Point(482, 3);
		btnU.Name = ac.du(1903630998);
		btnU.Size = new global::System.Drawing.Size(24, 23);
		btnU.TabIndex = 47;
		btnU.Text = ac.du(1903631003);
		btnT.Location = new global::System.Drawing.Point(458, 3);
		btnT.Name = ac.du(1903630979);
		btnT.Size = new global::System.Drawing.Size(24, 23);
		btnT.TabIndex = 46;
		btnT.Text = ac.du(1903631220);
		btnS.Location = new global::System.Drawing.Point(434, 3);
		btnS.Name = ac.du(1903631228);
		btnS.Size = new global::System.Drawing.Size(24, 23);
		btnS.TabIndex = 45;
		btnS.Text = ac.du(1903631201);
		btnR.Location = new global::System.Drawing.Point(410, 3);
		btnR.Name = ac.du(1903631209);
		btnR.Size = new global::System.Drawing.Size(24, 23);
		btnR.TabIndex = 44;
		btnR.Text = ac.du(1903631186);
		btnQ.Location = new global::System.Drawing.Point(386, 3);
		btnQ.Name = ac.du(1903631194);
		btnQ.Size = new global::System.Drawing.Size(24, 23);
		btnQ.TabIndex = 43;
		btnQ.Text = ac.du(1903631183);
		btnP.Location = new global::System.Drawing.Point(362, 3);
		btnP.Name = ac.du(1903631159);
		btnP.Size = new global::System.Drawing.Size(24, 23);
		btnP.TabIndex = 42;
		btnP.Text = ac.du(1903631160);
		btnH.Location = new global::System.Drawing.Point(170, 3);
		btnH.Name = ac.du(1903631136);
		btnH.Size = new global::System.Drawing.Size(24, 23);
		btnH.TabIndex = 34;
		btnH.Text = ac.du(1903631125);
		btnG.Location = new global::System.Drawing.Point(146, 3);
		btnG.Name = ac.du(1903631133);
		btnG.Size = new global::System.Drawing.Size(24, 23);
		btnG.TabIndex = 33;
		btnG.Text = ac.du(1903631110);
		btnI.Location = new global::System.Drawing.Point(194, 3);
		btnI.Name = ac.du(1903631118);
		btnI.Size = new global::System.Drawing.Size(24, 23);
		btnI.TabIndex = 35;
		btnI.Text = ac.du(1903631347);
		btnE.Location = new global::System.Drawing.Point(98, 3);
		btnE.Name = ac.du(1903631355);
		btnE.Size = new global::System.Drawing.Size(24, 23);
		btnE.TabIndex = 31;
		btnE.Text = ac.du(1903631340);
		btnF.Location = new global::System.Drawing.Point(122, 3);
		btnF.Name = ac.du(1903631316);
		btnF.Size = new global::System.Drawing.Size(24, 23);
		btnF.TabIndex = 32;
		btnF.Text = ac.du(1903631321);
		btnC.Location = new global::System.Drawing.Point(50, 3);
		btnC.Name = ac.du(1903631297);
		btnC.Size = new global::System.Drawing.Size(24, 23);
		btnC.TabIndex = 29;
		btnC.Text = ac.du(1903631306);
		btnD.Location = new global::System.Drawing.Point(74, 3);
		btnD.Name = ac.du(1903631282);
		btnD.Size = new global::System.Drawing.Size(24, 23);
		btnD.TabIndex = 30;
		btnD.Text = ac.du(1903631271);
		btnB.Location = new global::System.Drawing.Point(26, 3);
		btnB.Name = ac.du(1903631279);
		btnB.Size = new global::System.Drawing.Size(24, 23);
		btnB.TabIndex = 28;
		btnB.Text = ac.du(1903631248);
		btnO.Location = new global::System.Drawing.Point(338, 3);
		btnO.Name = ac.du(1903631256);
		btnO.Size = new global::System.Drawing.Size(24, 23);
		btnO.TabIndex = 41;
		btnO.Text = ac.du(1903631245);
		btnN.Location = new global::System.Drawing.Point(314, 3);
		btnN.Name = ac.du(1903630453);
		btnN.Size = new global::System.Drawing.Size(24, 23);
		btnN.TabIndex = 40;
		btnN.Text = ac.du(1903630462);
		btnM.Location = new global::System.Drawing.Point(290, 3);
		btnM.Name = ac.du(1903630438);
		btnM.Size = new global::System.Drawing.Size(24, 23);
		btnM.TabIndex = 39;
		btnM.Text = ac.du(1903630443);
		btnK.Location = new global::System.Drawing.Point(242, 3);
		btnK.Name = ac.du(1903630419);
		btnK.Size = new global::System.Drawing.Size(24, 23);
		btnK.TabIndex = 37;
		btnK.Text = ac.du(1903630404);
		btnL.Location = new global::System.Drawing.Point(266, 3);
		btnL.Name = ac.du(1903630412);
		btnL.Size = new global::System.Drawing.Size(24, 23);
		btnL.TabIndex = 38;
		btnL.Text = ac.du(1903630385);
		btnJ.Location = new global::System.Drawing.Point(218, 3);
		btnJ.Name = ac.du(1903630393);
		btnJ.Size = new global::System.Drawing.Size(24, 23);
		btnJ.TabIndex = 36;
		btnJ.Text = ac.du(1903630370);
		btnA.Location = new global::System.Drawing.Point(2, 3);
		btnA.Name = ac.du(1903630378);
		btnA.Size = new global::System.Drawing.Size(24, 23);
		btnA.TabIndex = 27;
		btnA.Text = ac.du(1903630367);
		imlButtons.ImageStream = (ImageListStreamer)componentResourceManager.GetObject(ac.du(1903630343));
		imlButtons.TransparentColor = global::System.Drawing.Color.Fuchsia;
		imlButtons.Images.SetKeyName(0, ac.du(1903630586));
		btnClear.ImageIndex = 0;
		btnClear.ImageList = imlButtons;
		btnClear.Location = new global::System.Drawing.Point(632, 3);
		btnClear.Name = ac.du(1903630570);
		btnClear.Size = new global::System.Drawing.Size(88, 23);
		btnClear.TabIndex = 99;
		btnClear.Text = ac.du(1903630529);
		lblSelected.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
		lblSelected.Location = new global::System.Drawing.Point(726, 3);
		lblSelected.Name = ac.du(1903630514);
		lblSelected.Size = new global::System.Drawing.Size(90, 23);
		lblSelected.TabIndex = 100;
		base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(lblSelected);
		base.Controls.Add(btnClear);
		base.Controls.Add(btnZ);
		base.Controls.Add(btnY);
		base.Controls.Add(btnX);
		base.Controls.Add(btnW);
		base.Controls.Add(btnV);
		base.Controls.Add(btnU);
		base.Controls.Add(btnT);
		base.Controls.Add(btnS);
		base.Controls.Add(btnR);
		base.Controls.Add(btnQ);
		base.Controls.Add(btnP);
		base.Controls.Add(btnH);
		base.Controls.Add(btnG);
		base.Controls.Add(btnI);
		base.Controls.Add(btnE);
		base.Controls.Add(btnF);
		base.Controls.Add(btnC);
		base.Controls.Add(btnD);
		base.Controls.Add(btnB);
		base.Controls.Add(btnO);
		base.Controls.Add(btnN);
		base.Controls.Add(btnM);
		base.Controls.Add(btnK);
		base.Controls.Add(btnL);
		base.Controls.Add(btnJ);
		base.Controls.Add(btnA);
		base.Name = ac.du(1903630510);
		base.Size = new global::System.Drawing.Size(819, 29);
		base.ResumeLayout(false);
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnZ
	{
		get
		{
			return _btnZ;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnZ_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnZ;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnZ = value;
			simpleButton = _btnZ;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnY
	{
		get
		{
			return _btnY;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnY_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnY;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnY = value;
			simpleButton = _btnY;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnX
	{
		get
		{
			return _btnX;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnX_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnX;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnX = value;
			simpleButton = _btnX;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnW
	{
		get
		{
			return _btnW;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnW_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnW;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnW = value;
			simpleButton = _btnW;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnV
	{
		get
		{
			return _btnV;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnV_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnV;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnV = value;
			simpleButton = _btnV;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnU
	{
		get
		{
			return _btnU;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnU_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnU;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnU = value;
			simpleButton = _btnU;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnT
	{
		get
		{
			return _btnT;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = delegate(object sender, EventArgs e)
			{
				SelectLetter(ac.du(1903631220));
			};
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnT;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnT = value;
			simpleButton = _btnT;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnS
	{
		get
		{
			return _btnS;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnS_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnS;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnS = value;
			simpleButton = _btnS;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnR
	{
		get
		{
			return _btnR;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnR_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnR;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnR = value;
			simpleButton = _btnR;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnQ
	{
		get
		{
			return _btnQ;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnQ_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnQ;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnQ = value;
			simpleButton = _btnQ;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnP
	{
		get
		{
			return _btnP;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnP_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnP;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnP = value;
			simpleButton = _btnP;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnH
	{
		get
		{
			return _btnH;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnH_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnH;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnH = value;
			simpleButton = _btnH;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnG
	{
		get
		{
			return _btnG;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnG_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnG;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnG = value;
			simpleButton = _btnG;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnI
	{
		get
		{
			return _btnI;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnI_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnI;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnI = value;
			simpleButton = _btnI;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnE
	{
		get
		{
			return _btnE;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = delegate(object sender, EventArgs e)
			{
				SelectLetter(ac.du(1903631340));
			};
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnE;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnE = value;
			simpleButton = _btnE;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnF
	{
		get
		{
			return _btnF;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnF_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnF;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnF = value;
			simpleButton = _btnF;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnC
	{
		get
		{
			return _btnC;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnC_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnC;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnC = value;
			simpleButton = _btnC;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnD
	{
		get
		{
			return _btnD;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnD_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnD;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnD = value;
			simpleButton = _btnD;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnB
	{
		get
		{
			return _btnB;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnB_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnB;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnB = value;
			simpleButton = _btnB;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnO
	{
		get
		{
			return _btnO;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnO_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnO;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnO = value;
			simpleButton = _btnO;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnN
	{
		get
		{
			return _btnN;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnN_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnN;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnN = value;
			simpleButton = _btnN;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnM
	{
		get
		{
			return _btnM;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnM_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnM;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnM = value;
			simpleButton = _btnM;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnK
	{
		get
		{
			return _btnK;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnK_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnK;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnK = value;
			simpleButton = _btnK;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnL
	{
		get
		{
			return _btnL;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = delegate(object sender, EventArgs e)
			{
				SelectLetter(ac.du(1903630385));
			};
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnL;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnL = value;
			simpleButton = _btnL;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnJ
	{
		get
		{
			return _btnJ;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnJ_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnJ;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnJ = value;
			simpleButton = _btnJ;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnA
	{
		get
		{
			return _btnA;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnA_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnA;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnA = value;
			simpleButton = _btnA;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual ImageList imlButtons
	{
		get
		{
			return _imlButtons;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_imlButtons = value;
		}
	}

	internal virtual DevExpress.XtraEditors.SimpleButton btnClear
	{
		get
		{
			return _btnClear;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnClear_Click;
			DevExpress.XtraEditors.SimpleButton simpleButton = _btnClear;
			if (simpleButton != null)
			{
				simpleButton.Click -= eventHandler;
			}
			_btnClear = value;
			simpleButton = _btnClear;
			if (simpleButton != null)
			{
				simpleButton.Click += eventHandler;
			}
		}
	}

	internal virtual DevExpress.XtraEditors.LabelControl lblSelected
	{
		get
		{
			return _lblSelected;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblSelected = value;
		}
	}

	public event ButtonPressedEventHandler ButtonPressed
	{
		add
		{
			ButtonPressedEventHandler buttonPressedEventHandler = ButtonPressedEvent;
			ButtonPressedEventHandler buttonPressedEventHandler2;
			do
			{
				buttonPressedEventHandler2 = buttonPressedEventHandler;
				ButtonPressedEventHandler value2 = (ButtonPressedEventHandler)global::System.Delegate.Combine(buttonPressedEventHandler2, value);
				buttonPressedEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ButtonPressedEvent, value2, buttonPressedEventHandler2);
			}
			while ((object)buttonPressedEventHandler != buttonPressedEventHandler2);
		}
		remove
		{
			ButtonPressedEventHandler buttonPressedEventHandler = ButtonPressedEvent;
			ButtonPressedEventHandler buttonPressedEventHandler2;
			do
			{
				buttonPressedEventHandler2 = buttonPressedEventHandler;
				ButtonPressedEventHandler value2 = (ButtonPressedEventHandler)global::System.Delegate.Remove(buttonPressedEventHandler2, value);
				buttonPressedEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ButtonPressedEvent, value2, buttonPressedEventHandler2);
			}
			while ((object)buttonPressedEventHandler != buttonPressedEventHandler2);
		}
	}

	private void ucAZBar_Load(object sender, EventArgs e)
	{
		_selectedLetter = string.Empty;
	}

	public string SelectedLetter
	{
		get
		{
			string text = _selectedLetter;
			return text;
		}
		set
		{
			_selectedLetter = value;
		}
	}

	private void SelectLetter(string letter)
	{
		_selectedLetter = letter;
		lblSelected.Text = ac.du(1903630492) + _selectedLetter;
		ButtonPressedEventHandler buttonPressedEventHandler = ButtonPressedEvent;
		if (buttonPressedEventHandler != null)
		{
			buttonPressedEventHandler(_selectedLetter);
		}
	}

	private void btnClear_Click(object sender, EventArgs e)
	{
		_selectedLetter = string.Empty;
		lblSelected.Text = string.Empty;
		ButtonPressedEventHandler buttonPressedEventHandler = ButtonPressedEvent;
		if (buttonPressedEventHandler != null)
		{
			buttonPressedEventHandler(string.Empty);
		}
	}

	private void btnA_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903630367));
	}

	private void btnB_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631248));
	}

	private void btnC_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631306));
	}

	private void btnD_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631271));
	}

	private void btnF_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631321));
	}

	private void btnG_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631110));
	}

	private void btnH_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631125));
	}

	private void btnI_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631347));
	}

	private void btnJ_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903630370));
	}

	private void btnK_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903630404));
	}

	private void btnM_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903630443));
	}

	private void btnN_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903630462));
	}

	private void btnO_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631245));
	}

	private void btnP_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631160));
	}

	private void btnQ_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631183));
	}

	private void btnR_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631186));
	}

	private void btnS_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631201));
	}

	private void btnU_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631003));
	}

	private void btnV_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631022));
	}

	private void btnW_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631037));
	}

	private void btnX_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631040));
	}

	private void btnY_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631063));
	}

	private void btnZ_Click(object sender, EventArgs e)
	{
		SelectLetter(ac.du(1903631098));
	}
}
