using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Calendars;

namespace SynoNor.Properties
{
	/// <summary>
	/// Base of the calendar tabs of the properties pane: the calendar shown, a header, and labelled fields.
	/// </summary>
	public class CalendarPane : UserControl
	{
		protected ICCalendar calendar;
		protected bool loading;

		public event Properties.OnCalendarChanged CalendarChanged;

		public CalendarPane()
		{
			Size = new Size(172, 300);
			Controls.Add(new Header());
		}

		public ICCalendar Calendar
		{
			get { return calendar; }
			set
			{
				calendar = value;
				if (value != null)
				{
					loading = true;
					Show(value);
					loading = false;
				}
			}
		}

		protected virtual void Show(ICCalendar calendar)
		{
		}

		/// <summary>A field across the pane, its label (if any) on the line above it.</summary>
		protected T Field<T>(string name, string text, int top, T control) where T : Control
		{
			if (text.Length > 0)
			{
				Label label = new Label();
				label.Text = text;
				label.Bounds = new Rectangle(8, top, 156, 16);
				Controls.Add(label);
				top += 16;
			}
			control.Name = name;
			control.Bounds = new Rectangle(8, top, 156, 20);
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(control);
			return control;
		}

		protected void Changed()
		{
			if (!loading && calendar != null && CalendarChanged != null)
				CalendarChanged(this, new CalendarChangedEventArgs(calendar, CalendarChangedEventType.General));
		}
	}

	/// <summary>
	/// The calendar tab: its name and description (a change is written into the calendar and raised as
	/// CalendarChanged), its kind and number of events.
	/// </summary>
	public class CalendarInfo : CalendarPane
	{
		private TextBox name;
		private TextBox description;
		private Label kind;

		public CalendarInfo()
		{
			name = Field("name", "Name:", 56, new TextBox());
			description = Field("description", "Description:", 96, new TextBox());
			description.Multiline = true;
			description.Height = 80;
			kind = Field("kind", "Kind:", 200, new Label());
			name.Leave += new EventHandler(OnEdited);
			name.KeyDown += new KeyEventHandler(name_KeyDown);
			description.Leave += new EventHandler(OnEdited);
		}

		public void SetFocus()
		{
			name.Focus();
		}

		protected override void Show(ICCalendar calendar)
		{
			name.Text = calendar.Name;
			description.Text = calendar.Description;
			name.ReadOnly = description.ReadOnly = !calendar.IsModifyable && !calendar.Subscribed;
			kind.Text = (calendar.Subscribed ? "subscribed" : calendar.Published ? "published" : calendar.Type.ToString())
				+ ", " + calendar.Count + " events";
		}

		private void name_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				OnEdited(sender, e);
		}

		private void OnEdited(object sender, EventArgs e)
		{
			if (calendar == null || name.Text.Trim().Length == 0
				|| (calendar.Name == name.Text && calendar.Description == description.Text))
				return;
			calendar.Name = name.Text;
			calendar.Description = description.Text;
			Changed();
		}
	}

	/// <summary>
	/// The publish tab of a published calendar: where it is published, whether with a password, when it
	/// was last published, and whether it is published again on each change.
	/// </summary>
	public class CalendarPublish : CalendarPane
	{
		private Label location;
		private Label secure;
		private Label published;
		private CheckBox autoPublish;

		public CalendarPublish()
		{
			location = Field("location", "Published at:", 56, new Label());
			location.Height = 40;
			secure = Field("secure", "Password:", 116, new Label());
			published = Field("published", "Last published:", 156, new Label());
			autoPublish = Field("autoPublish", "", 196, new CheckBox());
			autoPublish.Height = 32;
			autoPublish.Text = "Publish changes automatically";
			autoPublish.CheckedChanged += new EventHandler(autoPublish_CheckedChanged);
		}

		protected override void Show(ICCalendar calendar)
		{
			location.Text = calendar.PublishedLocation;
			secure.Text = calendar.Secure ? "yes" : "no";
			published.Text = calendar.LastPublished == DateTime.MinValue ? "never" : calendar.LastPublished.ToString("g");
			autoPublish.Checked = calendar.AutoPublish;
		}

		private void autoPublish_CheckedChanged(object sender, EventArgs e)
		{
			if (!loading && calendar != null)
				calendar.AutoPublish = autoPublish.Checked;
		}
	}

	/// <summary>
	/// The subscription tab of a subscribed calendar: its address, when it was last updated, and whether and
	/// how often it is updated (a change is raised as CalendarChanged).
	/// </summary>
	public class CalendarSubscribe : CalendarPane
	{
		private Label location;
		private Label refreshed;
		private CheckBox autoRefresh;
		private ComboBox refresh;

		public CalendarSubscribe()
		{
			location = Field("location", "Address:", 56, new Label());
			location.Height = 40;
			refreshed = Field("refreshed", "Last updated:", 116, new Label());
			autoRefresh = Field("autoRefresh", "", 156, new CheckBox());
			autoRefresh.Text = "Update automatically";
			refresh = Field("refresh", "Update:", 180, new ComboBox());
			refresh.DropDownStyle = ComboBoxStyle.DropDownList;
			refresh.Items.AddRange(Enum.GetNames(typeof(ICCalendar.eRefresh)));
			autoRefresh.CheckedChanged += new EventHandler(OnEdited);
			refresh.SelectedIndexChanged += new EventHandler(OnEdited);
		}

		protected override void Show(ICCalendar calendar)
		{
			location.Text = calendar.SubscribedLocation;
			refreshed.Text = calendar.LastRefresh == DateTime.MinValue ? "never" : calendar.LastRefresh.ToString("g");
			autoRefresh.Checked = calendar.AutoRefresh;
			refresh.SelectedIndex = (int)calendar.Refresh;
		}

		private void OnEdited(object sender, EventArgs e)
		{
			if (loading || calendar == null)
				return;
			calendar.AutoRefresh = autoRefresh.Checked;
			calendar.Refresh = (ICCalendar.eRefresh)refresh.SelectedIndex;
			Changed();
		}
	}
}
