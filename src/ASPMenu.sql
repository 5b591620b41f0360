-- The three tables that DataSource="Database" loads the menu from, with the columns of MenuDataLoader in its order.
-- The first MenuGroup row is the root group; a nested group names its parent item in ParentMenuItem,
-- an item names its group in MenuGroup. Items show in row order.
CREATE TABLE ASPMenu (
	AspMenu TEXT PRIMARY KEY,
	CssFile TEXT,
	MenuGroupCss TEXT,
	DisabledItemCss TEXT,
	MenuItemCss TEXT,
	MenuItemHeight INTEGER,
	MenuItemOverCss TEXT,
	MenuItemWidth INTEGER,
	TextAlignment TEXT,
	EffectDuration INTEGER,
	ExpandDelayTime INTEGER,
	ExpandEffect TEXT,
	ImagesUrl TEXT,
	OffsetX INTEGER,
	OffsetY INTEGER,
	Opacity INTEGER,
	OpenOnClick BOOLEAN,
	Orientation TEXT,
	VisibleHeight INTEGER,
	EnableAccessControlList BOOLEAN,
	NestedArrowImage TEXT,
	PostBack BOOLEAN,
	Scrollable BOOLEAN,
	SessionName TEXT,
	ScrollUpImage TEXT,
	ScrollDownImage TEXT,
	TextIndent INTEGER,
	IEJavaScriptFile TEXT,
	NNJavaScriptFile TEXT
);

CREATE TABLE MenuGroup (
	MenuGroup TEXT PRIMARY KEY,
	EffectDuration INTEGER,
	ExpandEffect TEXT,
	GroupCss TEXT,
	Opacity INTEGER,
	Width INTEGER,
	VisibleHeight INTEGER,
	UserList TEXT,
	TextIndent INTEGER,
	ParentMenuItem TEXT
);

CREATE TABLE MenuItem (
	MenuItem TEXT PRIMARY KEY,
	Caption TEXT,
	Enabled BOOLEAN,
	Height INTEGER,
	Href TEXT,
	ItemCss TEXT,
	ItemOverCss TEXT,
	DisabledItemCss TEXT,
	StatusBarTip TEXT,
	TextAlignment TEXT,
	Width INTEGER,
	UserList TEXT,
	Target TEXT,
	MenuGroup TEXT
);
