/// <summary>
/// Decodes binary tables into arrays of records through System.IO.BinaryReader, which reads every
/// integer little-endian. Each table has a pair of static methods: the array reader wraps the
/// buffer in a MemoryStream, reads an Int32 record count, allocates the array and calls the
/// per-record reader once per slot. It passes the same reader and the slot by ref, so fields are
/// filled in place and the stream position carries over from record to record. Per-record readers
/// consume fields in a fixed order and hand nested blocks to the small sub-record readers at the
/// end. Bytes left over after the last record raise an exception.
/// </summary>
public class StructReader{
	/// <summary>
	/// Every member is static and nothing is stored on an instance, so constructing this class has
	/// no effect on decoding.
	/// </summary>
	public StructReader()
	{
	}
	/// <summary>
	/// Reads one event record of fixed size, 7568 bytes: an Int32 id and four single-byte fields (8
	/// bytes), 20 operation blocks of 6 bytes (120), then two runs of 30 value blocks of 124 bytes
	/// each (3720 + 3720). Each field is read in the order the bytes are laid out, so moving any
	/// line shifts every field after it.
	/// </summary>
	public static void ReadsEventStorage(System.IO.BinaryReader br,ref sEventStorage sd){
		sd.EventID = br.ReadInt32();
		sd.TriggerType = br.ReadByte();
		// OperationNum, CondNum and ProcessNum are only stored. The loops below read every slot
		// whatever these counts say, so unused slots still take up their full size in the data.
		sd.OperationNum = br.ReadByte();
		sd.CondNum = br.ReadByte();
		sd.ProcessNum = br.ReadByte();
		// A new array is allocated on each call and replaces whatever the slot held before. The
		// length 20 is part of the byte layout: reading fewer slots would leave operation bytes to
		// be taken as the first condition values.
		sd.OperationAy = new sEventOperation[20];
		for(int i=0;i<20;i++){
			ReadsEventOperation(br,ref sd.OperationAy[i]);
		}
		// The condition blocks start only after all 20 operations, at byte 128 of the record (8 +
		// 120).
		sd.ConditionAy = new sEventValue[30];
		for(int i=0;i<30;i++){
			ReadsEventValue(br,ref sd.ConditionAy[i]);
		}
		// MixProcessAy has the same 124-byte block shape as ConditionAy and follows it directly,
		// at byte 3848 of the record (128 + 3720).
		sd.MixProcessAy = new sEventValue[30];
		for(int i=0;i<30;i++){
			ReadsEventValue(br,ref sd.MixProcessAy[i]);
		}
	}
	/// <summary>
	/// Turns a whole event table into an array. A null buffer makes the MemoryStream constructor
	/// throw ArgumentNullException. A buffer under four bytes fails at the count read with
	/// EndOfStreamException.
	/// </summary>
	public static sEventStorage[] ReadsEventStorageArray(byte[] tdata)
	{
		// Declared outside both using blocks so it can be returned after the reader and stream are
		// disposed. On the normal path it always holds count elements by the time it is returned.
		sEventStorage[] arr = null;
		// Disposing the BinaryReader also disposes this stream by default, and disposing a
		// MemoryStream a second time has no further effect.
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				// The leading Int32 is the number of records. A negative value makes the array
				// allocation throw OverflowException. A zero gives an empty array, which passes
				// the end check only when the buffer is exactly those four bytes.
				int count = br.ReadInt32();
				arr = new sEventStorage[count];
				// ref arr[i] hands the slot itself to the per-record reader, so its fields are
				// written straight into the array element. The single reader's position moves on
				// record by record.
				for( int i = 0; i < count; i++ )
					ReadsEventStorage( br, ref arr[i] );
				// After count records the position must sit exactly at the end. Extra trailing
				// bytes, or records that are longer than this reader consumes, stop it short and
				// raise a System.Exception naming the type. Data that is too short fails earlier,
				// with EndOfStreamException from a field read.
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sEventStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 8-byte record: a UInt16, four single bytes and a UInt16. A table of 10 blocks must
	/// therefore be exactly 4 + 10 × 8 = 84 bytes. An 85-byte buffer trips the end check, and an
	/// 83-byte one fails inside the last ReadUInt16.
	/// </summary>
	public static void ReadsMapBlockType(System.IO.BinaryReader br,ref sMapBlockType sd){
		sd.BlockNo = br.ReadUInt16();
		sd.Type = br.ReadByte();
		sd.PrefabKind = br.ReadByte();
		sd.RotateY = br.ReadByte();
		sd.MapNo = br.ReadByte();
		// MapRotateY is two bytes wide, unlike RotateY above it, which holds only one byte, 0
		// through 255.
		sd.MapRotateY = br.ReadUInt16();
	}
	public static sMapBlockType[] ReadsMapBlockTypeArray(byte[] tdata)
	{
		sMapBlockType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sMapBlockType[count];
				for( int i = 0; i < count; i++ )
					ReadsMapBlockType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sMapBlockType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 47-byte record. The three 12-byte transform blocks sit between Kind and ColliderType,
	/// so the loop count of 3 decides where ColliderType and Layer are found.
	/// </summary>
	public static void ReadsSceneObjType(System.IO.BinaryReader br,ref sSceneObjType sd){
		sd.ID = br.ReadUInt16();
		sd.NameNo = br.ReadUInt32();
		sd.PrefabID = br.ReadUInt16();
		sd.Kind = br.ReadByte();
		sd.TransformData = new sTransformData[3];
		for(int i=0;i<3;i++){
			ReadsTransformData(br,ref sd.TransformData[i]);
		}
		sd.ColliderType = br.ReadByte();
		sd.Layer = br.ReadByte();
	}
	/// <summary>
	/// All 47-byte scene object records are read back to back with no separators. The record count
	/// and the end check are the only framing.
	/// </summary>
	public static sSceneObjType[] ReadsSceneObjTypeArray(byte[] tdata)
	{
		sSceneObjType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSceneObjType[count];
				for( int i = 0; i < count; i++ )
					ReadsSceneObjType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSceneObjType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record. After ID and Kind come three strings, each stored as a UInt16 byte
	/// count followed by that many bytes of UTF-16 little-endian text. The prefix counts bytes, not
	/// characters: "abc" is stored as 6 followed by six bytes.
	/// </summary>
	public static void ReadsServer(System.IO.BinaryReader br,ref sServer sd){
		sd.ID = br.ReadUInt16();
		sd.Kind = br.ReadByte();
		// ReadUInt16 is widened to int here, so the byte count is never negative and is at most
		// 65535.
		int count = br.ReadUInt16();
		// ReadBytes returns a shorter array, without throwing, when the stream ends before count
		// bytes. A cut-off string therefore decodes from whatever bytes remain.
		byte[] buf = br.ReadBytes(count);
		// Encoding.Unicode decodes UTF-16 little-endian. A zero count gives an empty string, never
		// null.
		sd.Name = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		// IP and PORT are kept as the text stored; nothing here parses them into an address or a
		// number.
		sd.IP = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.PORT = System.Text.Encoding.Unicode.GetString(buf);
	}
	public static sServer[] ReadsServerArray(byte[] tdata)
	{
		sServer[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sServer[count];
				for( int i = 0; i < count; i++ )
					ReadsServer( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sServer error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// A UInt32 id followed by one length-prefixed UTF-16 string, so each record takes 6 bytes plus
	/// the string's byte count. For example, a 3-character text takes 6 + 6 = 12 bytes.
	/// </summary>
	public static void ReadsLoadText(System.IO.BinaryReader br,ref sLoadText sd){
		sd.stringID = br.ReadUInt32();
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.Text = System.Text.Encoding.Unicode.GetString(buf);
	}
	/// <summary>
	/// Because the records vary in length, the buffer size cannot be checked up front. The end
	/// check after the loop is the only confirmation that every string prefix lined up.
	/// </summary>
	public static sLoadText[] ReadsLoadTextArray(byte[] tdata)
	{
		sLoadText[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sLoadText[count];
				for( int i = 0; i < count; i++ )
					ReadsLoadText( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sLoadText error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 40-byte record: 14 bytes of id and kind fields, 16 bytes of InfoAy and five UInt16
	/// values at the end.
	/// </summary>
	public static void ReadsSceneType(System.IO.BinaryReader br,ref sSceneType sd){
		sd.ID = br.ReadUInt16();
		sd.NameNo = br.ReadUInt32();
		// Casting a byte to ESceneKind does no range check. Any stored value from 0 to 255 is
		// accepted, even one that names no member of the enum.
		sd.Kind = (ESceneKind) br.ReadByte();
		sd.MeshKind = br.ReadByte();
		sd.TextureKind = br.ReadByte();
		sd.CityNo = br.ReadUInt16();
		sd.portalIndex = br.ReadUInt16();
		sd.TerrainNo = br.ReadByte();
		// InfoAy always holds four UInt32 values, 16 bytes, placed between TerrainNo and MusicNo.
		sd.InfoAy = new uint[4];
		for(int i=0;i<4;i++){
			sd.InfoAy[i] = br.ReadUInt32();
		}
		sd.MusicNo = br.ReadUInt16();
		sd.BattleMusicNo = br.ReadUInt16();
		sd.CheckNo = br.ReadUInt16();
		sd.BigMapID = br.ReadUInt16();
		sd.Prize = br.ReadUInt16();
	}
	public static sSceneType[] ReadsSceneTypeArray(byte[] tdata)
	{
		sSceneType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSceneType[count];
				for( int i = 0; i < count; i++ )
					ReadsSceneType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSceneType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 22-byte record of mixed widths. LimitValue is the only four-byte field after the id,
	/// so swapping it with a single-byte neighbour would shift every later field.
	/// </summary>
	public static void ReadsSceneLimit(System.IO.BinaryReader br,ref sSceneLimit sd){
		sd.ID = br.ReadUInt32();
		sd.LimitLv = br.ReadUInt16();
		sd.LimitFlag = br.ReadUInt16();
		sd.PlayShow = br.ReadByte();
		sd.LimitValue = br.ReadUInt32();
		sd.LimitParty = br.ReadByte();
		sd.CopyPeopleNum = br.ReadByte();
		sd.CopySceneNum = br.ReadByte();
		sd.ModelKind = br.ReadByte();
		sd.Model1 = br.ReadUInt16();
		sd.Model2 = br.ReadUInt16();
		sd.UseLightMove = br.ReadByte();
	}
	public static sSceneLimit[] ReadsSceneLimitArray(byte[] tdata)
	{
		sSceneLimit[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSceneLimit[count];
				for( int i = 0; i < count; i++ )
					ReadsSceneLimit( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSceneLimit error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 137-byte record. It reads three 10-byte property blocks through ReadsProperty at set
	/// points in the sequence, and four groups of UInt16 skill ids of different lengths.
	/// </summary>
	public static void ReadsWarriorType(System.IO.BinaryReader br,ref sWarriorType sd){
		sd.ID = br.ReadUInt16();
		sd.Group = br.ReadUInt16();
		sd.Nation = br.ReadByte();
		sd.Idea = br.ReadByte();
		sd.Sex = br.ReadByte();
		sd.JobKind = br.ReadByte();
		sd.Title = br.ReadUInt32();
		sd.Name = br.ReadUInt32();
		sd.Rarity = br.ReadByte();
		sd.Arms = br.ReadByte();
		sd.Job = br.ReadByte();
		// EvoModule holds three UInt16 values, 6 bytes, read between Job and EvoEffect.
		sd.EvoModule = new ushort[3];
		for(int i=0;i<3;i++){
			sd.EvoModule[i] = br.ReadUInt16();
		}
		sd.EvoEffect = br.ReadUInt16();
		sd.Skeleton = br.ReadUInt16();
		sd.Character = br.ReadByte();
		// BaseProp and GrowProp are passed by ref, so ReadsProperty fills the fields of this
		// record directly. Read back to back, they take 20 bytes together.
		ReadsProperty(br,ref sd.BaseProp);
		ReadsProperty(br,ref sd.GrowProp);
		sd.GrowKind = br.ReadUInt16();
		sd.Rank = br.ReadByte();
		sd.HireItem = br.ReadUInt16();
		// SkillAy holds 2 entries. Each of the three numbered skill groups below holds 3 entries
		// and is followed by its own one-byte rate.
		sd.SkillAy = new ushort[2];
		for(int i=0;i<2;i++){
			sd.SkillAy[i] = br.ReadUInt16();
		}
		sd.SkillAy_1 = new ushort[3];
		for(int i=0;i<3;i++){
			sd.SkillAy_1[i] = br.ReadUInt16();
		}
		sd.SkillRate_1 = br.ReadByte();
		sd.SkillAy_2 = new ushort[3];
		for(int i=0;i<3;i++){
			sd.SkillAy_2[i] = br.ReadUInt16();
		}
		sd.SkillRate_2 = br.ReadByte();
		sd.SkillAy_3 = new ushort[3];
		for(int i=0;i<3;i++){
			sd.SkillAy_3[i] = br.ReadUInt16();
		}
		sd.SkillRate_3 = br.ReadByte();
		sd.Biography = br.ReadUInt32();
		// Ties always holds six UInt16 values, 12 bytes, after the UInt32 Biography.
		sd.Ties = new ushort[6];
		for(int i=0;i<6;i++){
			sd.Ties[i] = br.ReadUInt16();
		}
		sd.EvoName = br.ReadUInt32();
		// TransProp comes after EvoName, well away from the other two property blocks, so the
		// order of these three calls is part of the layout.
		ReadsProperty(br,ref sd.TransProp);
		sd.EncyclopediaId = br.ReadUInt16();
		sd.SourceId = br.ReadByte();
		// TalkInfo holds signed Int32 values, unlike the unsigned ids around it. Four of them take
		// 16 bytes.
		sd.TalkInfo = new int[4];
		for(int i=0;i<4;i++){
			sd.TalkInfo[i] = br.ReadInt32();
		}
		sd.ScrapID = br.ReadUInt16();
		sd.Weapon = br.ReadUInt16();
		sd.EvoOpenKind = br.ReadByte();
		sd.EvoWarId = br.ReadUInt16();
		sd.Pet = br.ReadByte();
	}
	/// <summary>
	/// A table of 2 warriors must be exactly 4 + 2 × 137 = 278 bytes.
	/// </summary>
	public static sWarriorType[] ReadsWarriorTypeArray(byte[] tdata)
	{
		sWarriorType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sWarriorType[count];
				for( int i = 0; i < count; i++ )
					ReadsWarriorType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sWarriorType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 101-byte record: a one-byte ID, then exactly 100 raw bytes read one at a time. A table
	/// of 3 pages is 4 + 303 = 307 bytes.
	/// </summary>
	public static void ReadsRandomPageType(System.IO.BinaryReader br,ref sRandomPageType sd){
		sd.ID = br.ReadByte();
		sd.Data = new byte[100];
		for(int i=0;i<100;i++){
			sd.Data[i] = br.ReadByte();
		}
	}
	public static sRandomPageType[] ReadsRandomPageTypeArray(byte[] tdata)
	{
		sRandomPageType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sRandomPageType[count];
				for( int i = 0; i < count; i++ )
					ReadsRandomPageType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sRandomPageType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 67-byte record: 18 bytes of id and text numbers, ten single-byte settings, then
	/// timing, light, camera and source fields.
	/// </summary>
	public static void ReadsSkillType(System.IO.BinaryReader br,ref sSkillType sd){
		sd.ID = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.Info = br.ReadUInt32();
		sd.MaxInfo = br.ReadUInt32();
		sd.RangeInfo = br.ReadUInt32();
		sd.Rank = br.ReadByte();
		sd.Kind = br.ReadByte();
		sd.DamageType = br.ReadByte();
		sd.UseType = br.ReadByte();
		sd.TargetType = br.ReadByte();
		sd.Target = br.ReadByte();
		sd.Range = br.ReadByte();
		sd.Order = br.ReadByte();
		sd.UniteRate = br.ReadByte();
		sd.HitRate = br.ReadByte();
		sd.SpExpend = br.ReadUInt16();
		sd.CountDown = br.ReadByte();
		sd.AniID = br.ReadUInt16();
		sd.Place = br.ReadByte();
		sd.MoveKind = br.ReadByte();
		// Five light entries of 3 bytes each (a UInt16 ID and a byte Space), 15 bytes in all,
		// start at byte 35 of the record.
		sd.SkillLights = new sSkillLight[5];
		for(int i=0;i<5;i++){
			ReadsSkillLight(br,ref sd.SkillLights[i]);
		}
		sd.CamEffect = br.ReadByte();
		sd.CameMove = br.ReadByte();
		sd.Icon = br.ReadUInt16();
		// Source holds two UInt32 values read after the UInt16 Icon.
		sd.Source = new uint[2];
		for(int i=0;i<2;i++){
			sd.Source[i] = br.ReadUInt32();
		}
		sd.EffectID = br.ReadUInt16();
		sd.InheritRate = br.ReadByte();
		sd.CheckNo = br.ReadUInt16();
	}
	public static sSkillType[] ReadsSkillTypeArray(byte[] tdata)
	{
		sSkillType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSkillType[count];
				for( int i = 0; i < count; i++ )
					ReadsSkillType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSkillType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 46-byte record: a UInt16 ID and four 11-byte effect columns.
	/// </summary>
	public static void ReadsShareEffect(System.IO.BinaryReader br,ref sShareEffect sd){
		sd.ID = br.ReadUInt16();
		sd.Column = new sEffectColumn[4];
		for(int i=0;i<4;i++){
			ReadsEffectColumn(br,ref sd.Column[i]);
		}
	}
	public static sShareEffect[] ReadsShareEffectArray(byte[] tdata)
	{
		sShareEffect[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sShareEffect[count];
				for( int i = 0; i < count; i++ )
					ReadsShareEffect( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sShareEffect error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 77-byte record. BaseValueAy takes 2 × 5 bytes, AddAttrAy 4 × 3 bytes and Feature
	/// another 3, all read through shared sub-record readers in that order.
	/// </summary>
	public static void ReadsItemType(System.IO.BinaryReader br,ref sItemType sd){
		sd.ID = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.KindNo = br.ReadUInt32();
		sd.Kind = br.ReadByte();
		sd.ColorLv = br.ReadByte();
		sd.LimitLV = br.ReadUInt16();
		sd.MosaicNum = br.ReadByte();
		sd.NumStack = br.ReadByte();
		sd.BaseValueAy = new sBaseValue[2];
		for(int i=0;i<2;i++){
			ReadsBaseValue(br,ref sd.BaseValueAy[i]);
		}
		sd.AddAttrAy = new sAddAttr[4];
		for(int i=0;i<4;i++){
			ReadsAddAttr(br,ref sd.AddAttrAy[i]);
		}
		// Feature is a single block, not an array. It has the same byte-plus-UInt16 shape as an
		// attribute.
		ReadsFeatures(br,ref sd.Feature);
		sd.RandomNum = br.ReadUInt16();
		sd.Speed = br.ReadUInt16();
		// Three UInt32 source values, 12 bytes, read after RandomNum and Speed.
		sd.Source = new uint[3];
		for(int i=0;i<3;i++){
			sd.Source[i] = br.ReadUInt32();
		}
		sd.SetOfEquip = br.ReadUInt16();
		sd.WeaponKind = br.ReadUInt16();
		sd.SellMoney = br.ReadUInt32();
		sd.PicNo = br.ReadUInt16();
		sd.SimpleExlpainNo = br.ReadUInt32();
		sd.ExplainNo = br.ReadUInt32();
		sd.BitAy = br.ReadUInt16();
	}
	public static sItemType[] ReadsItemTypeArray(byte[] tdata)
	{
		sItemType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sItemType[count];
				for( int i = 0; i < count; i++ )
					ReadsItemType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sItemType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 163-byte record: ID, NeedField and always 20 reward slots of 8 bytes each, whether or
	/// not a slot is used.
	/// </summary>
	public static void ReadsPrizeType(System.IO.BinaryReader br,ref sPrizeType sd){
		sd.ID = br.ReadUInt16();
		sd.NeedField = br.ReadByte();
		sd.Reward = new sPrizeReward[20];
		for(int i=0;i<20;i++){
			ReadsPrizeReward(br,ref sd.Reward[i]);
		}
	}
	public static sPrizeType[] ReadsPrizeTypeArray(byte[] tdata)
	{
		sPrizeType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPrizeType[count];
				for( int i = 0; i < count; i++ )
					ReadsPrizeType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPrizeType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 964-byte record: a UInt32 ID, then 30 speak entries of 32 bytes each.
	/// </summary>
	public static void ReadsTalk(System.IO.BinaryReader br,ref sTalk sd){
		sd.ID = br.ReadUInt32();
		sd.Speak = new sSpeak[30];
		for(int i=0;i<30;i++){
			ReadsSpeak(br,ref sd.Speak[i]);
		}
	}
	public static sTalk[] ReadsTalkArray(byte[] tdata)
	{
		sTalk[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTalk[count];
				for( int i = 0; i < count; i++ )
					ReadsTalk( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTalk error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 42-byte record. Radius, Height and the three speak offsets are signed Int32 values;
	/// the ids are unsigned.
	/// </summary>
	public static void ReadsNpcBasic(System.IO.BinaryReader br,ref sNpcBasic sd){
		sd.NpcID = br.ReadUInt16();
		sd.NpcNameNo = br.ReadUInt32();
		sd.NpcTitle = br.ReadUInt32();
		sd.ActGroup = br.ReadUInt16();
		sd.ModelAppear = br.ReadUInt16();
		sd.ModelSize = br.ReadUInt16();
		sd.WalkSpeed = br.ReadByte();
		sd.Radius = br.ReadInt32();
		sd.Height = br.ReadInt32();
		sd.HideLevel = br.ReadByte();
		sd.EffectID = br.ReadUInt16();
		sd.SpeakHorizontal = br.ReadInt32();
		sd.SpeakVertical = br.ReadInt32();
		sd.SpeakRotate = br.ReadInt32();
		sd.EffectPos = br.ReadByte();
		sd.Rank = br.ReadByte();
	}
	public static sNpcBasic[] ReadsNpcBasicArray(byte[] tdata)
	{
		sNpcBasic[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sNpcBasic[count];
				for( int i = 0; i < count; i++ )
					ReadsNpcBasic( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sNpcBasic error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 257-byte record. Two 8-byte positions follow SceneID, and ten 20-byte see-flag entries
	/// fill 200 bytes before the final FollowBossIndex.
	/// </summary>
	public static void ReadsClientGrow(System.IO.BinaryReader br,ref sClientGrow sd){
		sd.SceneIndex = br.ReadUInt16();
		sd.NpcGrowKind = br.ReadByte();
		sd.NpcID = br.ReadUInt16();
		sd.Version = br.ReadByte();
		sd.Nation = br.ReadByte();
		sd.Open = br.ReadByte();
		// EventID is read as a signed Int32 here. ReadsClientDevice reads the same position as
		// UInt32.
		sd.EventID = br.ReadInt32();
		sd.SceneID = br.ReadUInt16();
		ReadsPosition(br,ref sd.InitPos);
		ReadsPosition(br,ref sd.EndingPos);
		sd.FaceDirection = br.ReadUInt16();
		sd.MapShowMode = br.ReadByte();
		// NpcMode is cast from a byte with no range check, as are the other enum fields read in
		// this class.
		sd.NpcMode = (ENpcMode) br.ReadByte();
		sd.BattleMode = br.ReadByte();
		sd.ChaseRange = br.ReadUInt16();
		sd.NpcNameID = br.ReadUInt32();
		sd.NpcTitleID = br.ReadUInt32();
		sd.ScalePercent = br.ReadUInt16();
		sd.SpeakMode = br.ReadByte();
		sd.SpeakContentID = br.ReadUInt32();
		sd.SimpleBattleID = br.ReadUInt16();
		sd.IdlePlay = br.ReadByte();
		sd.SeeFlagAy = new sSeeFlag[10];
		for(int i=0;i<10;i++){
			ReadsSeeFlag(br,ref sd.SeeFlagAy[i]);
		}
		sd.FollowBossIndex = br.ReadUInt16();
	}
	public static sClientGrow[] ReadsClientGrowArray(byte[] tdata)
	{
		sClientGrow[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sClientGrow[count];
				for( int i = 0; i < count; i++ )
					ReadsClientGrow( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sClientGrow error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 25-byte record. NPCKind, gender and weaponKind are each cast from a single byte, so
	/// every stored value for them lies between 0 and 255.
	/// </summary>
	public static void ReadsSimpleAppearanceData(System.IO.BinaryReader br,ref sSimpleAppearanceData sd){
		sd.ID = br.ReadUInt16();
		sd.NPCKind = (EModelCombine) br.ReadByte();
		sd.gender = (EGender) br.ReadByte();
		sd.bodyId = br.ReadUInt16();
		sd.bodyMaterial = br.ReadByte();
		sd.hairId = br.ReadByte();
		sd.hairMaterial = br.ReadByte();
		sd.faceId = br.ReadByte();
		sd.faceMaterial = br.ReadByte();
		sd.weaponKind = (EWeapon) br.ReadByte();
		sd.weaponId = br.ReadUInt16();
		sd.weaponMaterial = br.ReadUInt16();
		sd.HeadIcon = br.ReadUInt16();
		sd.VoiceId = br.ReadUInt16();
		sd.SlayVoiceId = br.ReadUInt16();
		sd.WeaponRange = br.ReadByte();
		sd.BodyPatch = br.ReadByte();
		sd.mPetScale = br.ReadByte();
	}
	public static sSimpleAppearanceData[] ReadsSimpleAppearanceDataArray(byte[] tdata)
	{
		sSimpleAppearanceData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSimpleAppearanceData[count];
				for( int i = 0; i < count; i++ )
					ReadsSimpleAppearanceData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSimpleAppearanceData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 263-byte record: 29 bytes of stage fields followed by nine 26-byte NPC slots read
	/// through ReadsStageNpc.
	/// </summary>
	public static void ReadsBattleStageType(System.IO.BinaryReader br,ref sBattleStageType sd){
		sd.ID = br.ReadUInt16();
		sd.Kind = br.ReadByte();
		sd.Prompt = br.ReadByte();
		sd.NameNo = br.ReadUInt32();
		sd.MeshKind = br.ReadByte();
		sd.GroundKind = br.ReadByte();
		sd.TextureKind = br.ReadByte();
		sd.BtlTerrain = br.ReadByte();
		sd.AI = br.ReadUInt16();
		sd.WinNo = br.ReadUInt32();
		sd.LoseNo = br.ReadUInt32();
		sd.Team = br.ReadByte();
		sd.LinkID = br.ReadUInt16();
		sd.EventID = br.ReadUInt32();
		// All nine NPC slots are always present in the data, so a stage with fewer NPCs still
		// takes the full 234 bytes for them.
		sd.NpcAy = new sStageNpc[9];
		for(int i=0;i<9;i++){
			ReadsStageNpc(br,ref sd.NpcAy[i]);
		}
	}
	public static sBattleStageType[] ReadsBattleStageTypeArray(byte[] tdata)
	{
		sBattleStageType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBattleStageType[count];
				for( int i = 0; i < count; i++ )
					ReadsBattleStageType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBattleStageType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 30-byte record holding two scene-and-coordinate groups back to back, each a UInt16
	/// scene and Int32 X and Y, then a UInt32 Facedirection.
	/// </summary>
	public static void ReadsPortalStorage(System.IO.BinaryReader br,ref sPortalStorage sd){
		sd.ID = br.ReadUInt16();
		sd.portalkind = (EPortalKind) br.ReadByte();
		sd.SceneID = br.ReadUInt16();
		sd.X = br.ReadInt32();
		sd.Y = br.ReadInt32();
		sd.SceneID_2 = br.ReadUInt16();
		sd.X_2 = br.ReadInt32();
		sd.Y_2 = br.ReadInt32();
		sd.Facedirection = br.ReadUInt32();
		sd.SearchKind = br.ReadByte();
		sd.SceneIndex = br.ReadUInt16();
	}
	public static sPortalStorage[] ReadsPortalStorageArray(byte[] tdata)
	{
		sPortalStorage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPortalStorage[count];
				for( int i = 0; i < count; i++ )
					ReadsPortalStorage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPortalStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 202-byte record: a UInt16 ID and exactly 100 UInt16 row values.
	/// </summary>
	public static void ReadsTranferTableStorage(System.IO.BinaryReader br,ref sTranferTableStorage sd){
		sd.ID = br.ReadUInt16();
		sd.mRow = new ushort[100];
		for(int i=0;i<100;i++){
			sd.mRow[i] = br.ReadUInt16();
		}
	}
	public static sTranferTableStorage[] ReadsTranferTableStorageArray(byte[] tdata)
	{
		sTranferTableStorage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTranferTableStorage[count];
				for( int i = 0; i < count; i++ )
					ReadsTranferTableStorage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTranferTableStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 36-byte record. LT and RB are each an Int32 pair read by ReadsPosition, and together
	/// take 16 bytes.
	/// </summary>
	public static void ReadsFloor(System.IO.BinaryReader br,ref sFloor sd){
		sd.SceneID = br.ReadUInt16();
		sd.SceneIndex = br.ReadUInt16();
		sd.appearanceID = br.ReadUInt16();
		sd.version = br.ReadByte();
		sd.nation = br.ReadByte();
		sd.Open = br.ReadByte();
		sd.EventID = br.ReadUInt32();
		ReadsPosition(br,ref sd.LT);
		ReadsPosition(br,ref sd.RB);
		sd.MapShowKind = (EFloorMapKind) br.ReadByte();
		sd.NameID = br.ReadUInt32();
		sd.isTrigger = br.ReadByte();
		sd.defaultVisible = br.ReadByte();
	}
	public static sFloor[] ReadsFloorArray(byte[] tdata)
	{
		sFloor[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sFloor[count];
				for( int i = 0; i < count; i++ )
					ReadsFloor( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sFloor error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 2369-byte record: a 21-byte condition block, Int32 StepCount, 20 step slots of 110
	/// bytes, Int32 PrizeCount and 20 prize slots of 7 bytes.
	/// </summary>
	public static void ReadsMissionStorage(System.IO.BinaryReader br,ref sMissionStorage sd){
		// Unlike most readers here, this one begins with a nested block instead of an id field, so
		// the first 21 bytes of each record belong to ReadsMissionCondition.
		ReadsMissionCondition(br,ref sd.conditionData);
		// StepCount and PrizeCount do not limit the loops below: all 40 slots are always read.
		sd.StepCount = br.ReadInt32();
		sd.StepAy = new sMissionStepStorage[20];
		for(int i=0;i<20;i++){
			ReadsMissionStepStorage(br,ref sd.StepAy[i]);
		}
		sd.PrizeCount = br.ReadInt32();
		sd.PrizeAy = new sMissionPrize[20];
		for(int i=0;i<20;i++){
			ReadsMissionPrize(br,ref sd.PrizeAy[i]);
		}
	}
	public static sMissionStorage[] ReadsMissionStorageArray(byte[] tdata)
	{
		sMissionStorage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sMissionStorage[count];
				for( int i = 0; i < count; i++ )
					ReadsMissionStorage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sMissionStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 12-byte record. Difficult is the last byte and is cast to its enum type.
	/// </summary>
	public static void ReadsChapterBase(System.IO.BinaryReader br,ref sChapterBase sd){
		sd.ID = br.ReadUInt32();
		sd.Rank = br.ReadByte();
		sd.Chapter = br.ReadByte();
		sd.Stage = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.Difficult = (EChapterBaseDifficult) br.ReadByte();
	}
	public static sChapterBase[] ReadsChapterBaseArray(byte[] tdata)
	{
		sChapterBase[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sChapterBase[count];
				for( int i = 0; i < count; i++ )
					ReadsChapterBase( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sChapterBase error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 41-byte record with three one-byte enum casts: Type, Kind and SpecialStintKind.
	/// </summary>
	public static void ReadsChapterStage(System.IO.BinaryReader br,ref sChapterStage sd){
		sd.ID = br.ReadUInt32();
		sd.StageName = br.ReadUInt32();
		sd.Type = (EChapterBaselType) br.ReadByte();
		sd.Kind = (EChapterBaseKind) br.ReadByte();
		sd.Power = br.ReadByte();
		sd.BattleNumber = br.ReadUInt16();
		sd.StageIcon = br.ReadUInt16();
		sd.PrizedID = br.ReadUInt16();
		sd.Level = br.ReadUInt16();
		sd.Challenge = br.ReadUInt16();
		sd.ChallengeTime = br.ReadByte();
		sd.SpecialStintKind = (ESpecialStintKind) br.ReadByte();
		sd.SpecialStintValue = br.ReadByte();
		sd.StageOpenFlag = br.ReadUInt16();
		sd.PassFlag = br.ReadUInt16();
		// The two-star and three-star pairs each read a UInt16 flag followed by a UInt32 name;
		// ReadsDungeon reads the same pattern.
		sd.TwoStarFlag = br.ReadUInt16();
		sd.TwoStarName = br.ReadUInt32();
		sd.ThreeStarFlag = br.ReadUInt16();
		sd.ThreeStarName = br.ReadUInt32();
		sd.OsVerion = br.ReadByte();
	}
	public static sChapterStage[] ReadsChapterStageArray(byte[] tdata)
	{
		sChapterStage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sChapterStage[count];
				for( int i = 0; i < count; i++ )
					ReadsChapterStage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sChapterStage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 16-byte record: a UInt32 ID and six UInt16 values, three prizes followed by their
	/// three flag ids.
	/// </summary>
	public static void ReadsCleanChapterPrize(System.IO.BinaryReader br,ref sCleanChapterPrize sd){
		sd.ID = br.ReadUInt32();
		sd.NormalPrize = br.ReadUInt16();
		sd.HardPrize = br.ReadUInt16();
		sd.HellPrize = br.ReadUInt16();
		sd.NormalPrizeFlagID = br.ReadUInt16();
		sd.HardPrizedFlagID = br.ReadUInt16();
		sd.HellPrizeFlagID = br.ReadUInt16();
	}
	public static sCleanChapterPrize[] ReadsCleanChapterPrizeArray(byte[] tdata)
	{
		sCleanChapterPrize[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCleanChapterPrize[count];
				for( int i = 0; i < count; i++ )
					ReadsCleanChapterPrize( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCleanChapterPrize error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 91-byte record: 21 bytes of single fields, then ten 7-byte NPC skill slots.
	/// </summary>
	public static void ReadsNpcValue(System.IO.BinaryReader br,ref sNpcValue sd){
		sd.ID = br.ReadUInt16();
		sd.Prize = br.ReadUInt16();
		sd.Group = br.ReadByte();
		sd.Job = br.ReadByte();
		sd.Arms = br.ReadByte();
		sd.Level = br.ReadUInt16();
		sd.AttrID = br.ReadUInt16();
		sd.ExtraAttr = br.ReadUInt16();
		sd.PrizeRole = br.ReadByte();
		sd.KeepBuff = br.ReadUInt16();
		sd.CatchRate = br.ReadByte();
		sd.WarriorID = br.ReadUInt16();
		sd.ComonAtk = br.ReadUInt16();
		sd.SkillAy = new sNpcSkill[10];
		for(int i=0;i<10;i++){
			ReadsNpcSkill(br,ref sd.SkillAy[i]);
		}
	}
	public static sNpcValue[] ReadsNpcValueArray(byte[] tdata)
	{
		sNpcValue[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sNpcValue[count];
				for( int i = 0; i < count; i++ )
					ReadsNpcValue( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sNpcValue error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 25-byte record: a UInt16 ID, a UInt32 Name and nineteen single-byte values, each
	/// limited to 0 through 255.
	/// </summary>
	public static void ReadsClassRate(System.IO.BinaryReader br,ref sClassRate sd){
		sd.ID = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.Hp1 = br.ReadByte();
		sd.Hp2 = br.ReadByte();
		sd.Atk1 = br.ReadByte();
		sd.Atk2 = br.ReadByte();
		sd.Matk1 = br.ReadByte();
		sd.Matk2 = br.ReadByte();
		sd.Def = br.ReadByte();
		sd.Heal = br.ReadByte();
		sd.Spd = br.ReadByte();
		sd.Hit = br.ReadByte();
		sd.Dodge = br.ReadByte();
		sd.AtkBack = br.ReadByte();
		sd.Guard = br.ReadByte();
		sd.GuardValue = br.ReadByte();
		sd.BuffHit = br.ReadByte();
		sd.BuffDodge = br.ReadByte();
		sd.SpAdd = br.ReadByte();
		sd.BreakAdd = br.ReadByte();
		sd.ArmorDec = br.ReadByte();
	}
	public static sClassRate[] ReadsClassRateArray(byte[] tdata)
	{
		sClassRate[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sClassRate[count];
				for( int i = 0; i < count; i++ )
					ReadsClassRate( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sClassRate error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 51-byte record whose widths vary field by field. Attack, MagicAtk, Hp and Defense are
	/// UInt32; AtkBack, Guard and UniteRate are single bytes; the rest are UInt16.
	/// </summary>
	public static void ReadsAttrValue(System.IO.BinaryReader br,ref sAttrValue sd){
		sd.ID = br.ReadUInt16();
		sd.Attack = br.ReadUInt32();
		sd.MagicAtk = br.ReadUInt32();
		sd.Heal = br.ReadUInt16();
		sd.Hp = br.ReadUInt32();
		sd.Defense = br.ReadUInt32();
		sd.Speed = br.ReadUInt16();
		sd.Hit = br.ReadUInt16();
		sd.Dodge = br.ReadUInt16();
		sd.AtkBack = br.ReadByte();
		sd.Guard = br.ReadByte();
		sd.GuardValue = br.ReadUInt16();
		sd.IncDamage = br.ReadUInt16();
		sd.DecDamage = br.ReadUInt16();
		sd.BuffHit = br.ReadUInt16();
		sd.BuffDodge = br.ReadUInt16();
		sd.BreakValue = br.ReadUInt16();
		sd.BreakAdd = br.ReadUInt16();
		sd.ArmorValue = br.ReadUInt16();
		sd.ArmorDec = br.ReadUInt16();
		sd.SpAdd = br.ReadUInt16();
		sd.InitAction = br.ReadUInt16();
		sd.UniteRate = br.ReadByte();
	}
	public static sAttrValue[] ReadsAttrValueArray(byte[] tdata)
	{
		sAttrValue[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sAttrValue[count];
				for( int i = 0; i < count; i++ )
					ReadsAttrValue( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sAttrValue error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 30-byte record keyed by a UInt16 Level and followed by seven UInt32 values.
	/// </summary>
	public static void ReadsPrestigeExpType(System.IO.BinaryReader br,ref sPrestigeExpType sd){
		sd.Level = br.ReadUInt16();
		sd.Prestige = br.ReadUInt32();
		sd.Exp = br.ReadUInt32();
		sd.PrestigeBase = br.ReadUInt32();
		sd.ExpBase = br.ReadUInt32();
		sd.CoinBase = br.ReadUInt32();
		sd.Grow = br.ReadUInt32();
		sd.PkExp = br.ReadUInt32();
	}
	public static sPrestigeExpType[] ReadsPrestigeExpTypeArray(byte[] tdata)
	{
		sPrestigeExpType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPrestigeExpType[count];
				for( int i = 0; i < count; i++ )
					ReadsPrestigeExpType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPrestigeExpType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 22-byte record: three UInt16 location fields, a Rate byte and three 5-byte battle
	/// entries.
	/// </summary>
	public static void ReadsLandMine(System.IO.BinaryReader br,ref sLandMine sd){
		sd.SceneIndex = br.ReadUInt16();
		sd.SceneID = br.ReadUInt16();
		sd.BlockNo = br.ReadUInt16();
		sd.Rate = br.ReadByte();
		sd.sBattleAy = new sMineBattle[3];
		for(int i=0;i<3;i++){
			ReadsMineBattle(br,ref sd.sBattleAy[i]);
		}
	}
	/// <summary>
	/// Each call builds a new array from the given buffer; nothing is kept between calls.
	/// </summary>
	public static sLandMine[] ReadsLandMineArray(byte[] tdata)
	{
		sLandMine[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sLandMine[count];
				for( int i = 0; i < count; i++ )
					ReadsLandMine( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sLandMine error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 27-byte record. Its two UInt32 gift fields sit near the end, just before the UInt16
	/// Parm.
	/// </summary>
	public static void ReadsSeekWarrior(System.IO.BinaryReader br,ref sSeekWarrior sd){
		sd.ID = br.ReadUInt16();
		sd.Kind = br.ReadByte();
		sd.WarriorID = br.ReadUInt16();
		sd.IsHide = br.ReadByte();
		sd.LimitValue = br.ReadUInt16();
		sd.Lv = br.ReadUInt16();
		sd.VipLv = br.ReadByte();
		sd.Time = br.ReadByte();
		sd.Need = br.ReadByte();
		sd.GoldProbability = br.ReadUInt16();
		sd.ItemID = br.ReadUInt16();
		sd.giftHint = br.ReadUInt32();
		sd.giftGet = br.ReadUInt32();
		sd.Parm = br.ReadUInt16();
	}
	public static sSeekWarrior[] ReadsSeekWarriorArray(byte[] tdata)
	{
		sSeekWarrior[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSeekWarrior[count];
				for( int i = 0; i < count; i++ )
					ReadsSeekWarrior( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSeekWarrior error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 4-byte record, so a table of n entries is 4 + 4n bytes long.
	/// </summary>
	public static void ReadsLoadingWarrior(System.IO.BinaryReader br,ref sLoadingWarrior sd){
		sd.ID = br.ReadByte();
		sd.TexID = br.ReadByte();
		sd.WarriorID = br.ReadUInt16();
	}
	public static sLoadingWarrior[] ReadsLoadingWarriorArray(byte[] tdata)
	{
		sLoadingWarrior[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sLoadingWarrior[count];
				for( int i = 0; i < count; i++ )
					ReadsLoadingWarrior( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sLoadingWarrior error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 5-byte record: a Kind byte cast to its enum, then a UInt32 string id.
	/// </summary>
	public static void ReadsBstring(System.IO.BinaryReader br,ref sBstring sd){
		sd.Kind = (EBstringKind) br.ReadByte();
		sd.StringBaseId = br.ReadUInt32();
	}
	public static sBstring[] ReadsBstringArray(byte[] tdata)
	{
		sBstring[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBstring[count];
				for( int i = 0; i < count; i++ )
					ReadsBstring( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBstring error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 5-byte record: a UInt16, a byte and a UInt16.
	/// </summary>
	public static void ReadDiaryStorage(System.IO.BinaryReader br,ref DiaryStorage sd){
		sd.ID = br.ReadUInt16();
		sd.Chapter = br.ReadByte();
		sd.FlagID = br.ReadUInt16();
	}
	public static DiaryStorage[] ReadDiaryStorageArray(byte[] tdata)
	{
		DiaryStorage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new DiaryStorage[count];
				for( int i = 0; i < count; i++ )
					ReadDiaryStorage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read DiaryStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 18-byte record that ends in exactly eight raw Types bytes.
	/// </summary>
	public static void ReadsBattleOrder(System.IO.BinaryReader br,ref sBattleOrder sd){
		sd.ID = br.ReadUInt32();
		sd.NameNo = br.ReadUInt32();
		sd.Icon = br.ReadUInt16();
		sd.Types = new byte[8];
		for(int i=0;i<8;i++){
			sd.Types[i] = br.ReadByte();
		}
	}
	public static sBattleOrder[] ReadsBattleOrderArray(byte[] tdata)
	{
		sBattleOrder[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBattleOrder[count];
				for( int i = 0; i < count; i++ )
					ReadsBattleOrder( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBattleOrder error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 14-byte record. The two 3-byte AI requests lie between AIGroup and the UInt32 Order.
	/// </summary>
	public static void ReadsBattleNpcAI(System.IO.BinaryReader br,ref sBattleNpcAI sd){
		sd.Index = br.ReadUInt16();
		sd.AIGroup = br.ReadUInt16();
		sd.Requests = new sAIRequest[2];
		for(int i=0;i<2;i++){
			ReadsAIRequest(br,ref sd.Requests[i]);
		}
		sd.Order = br.ReadUInt32();
	}
	public static sBattleNpcAI[] ReadsBattleNpcAIArray(byte[] tdata)
	{
		sBattleNpcAI[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBattleNpcAI[count];
				for( int i = 0; i < count; i++ )
					ReadsBattleNpcAI( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBattleNpcAI error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 22-byte record: a UInt16 BattleID, a UInt32 EventID and four pairs of UInt16 NPC and
	/// NPC value ids.
	/// </summary>
	public static void ReadsSimpleBattle(System.IO.BinaryReader br,ref sSimpleBattle sd){
		sd.BattleID = br.ReadUInt16();
		sd.EventID = br.ReadUInt32();
		sd.BattleData = new sSimplebattleData[4];
		for(int i=0;i<4;i++){
			ReadsSimplebattleData(br,ref sd.BattleData[i]);
		}
	}
	public static sSimpleBattle[] ReadsSimpleBattleArray(byte[] tdata)
	{
		sSimpleBattle[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sSimpleBattle[count];
				for( int i = 0; i < count; i++ )
					ReadsSimpleBattle( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sSimpleBattle error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 44-byte record: two UInt16 ids and ten sound entries of two UInt16 values each.
	/// </summary>
	public static void ReadsShowEffect(System.IO.BinaryReader br,ref sShowEffect sd){
		sd.ID = br.ReadUInt16();
		sd.EffectID = br.ReadUInt16();
		sd.SoundAy = new sEffectSound[10];
		for(int i=0;i<10;i++){
			ReadsEffectSound(br,ref sd.SoundAy[i]);
		}
	}
	public static sShowEffect[] ReadsShowEffectArray(byte[] tdata)
	{
		sShowEffect[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sShowEffect[count];
				for( int i = 0; i < count; i++ )
					ReadsShowEffect( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sShowEffect error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 62-byte record: a UInt16 ID and twelve 5-byte base value blocks.
	/// </summary>
	public static void ReadsRandomValue(System.IO.BinaryReader br,ref sRandomValue sd){
		sd.ID = br.ReadUInt16();
		sd.Value = new sBaseValue[12];
		for(int i=0;i<12;i++){
			ReadsBaseValue(br,ref sd.Value[i]);
		}
	}
	public static sRandomValue[] ReadsRandomValueArray(byte[] tdata)
	{
		sRandomValue[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sRandomValue[count];
				for( int i = 0; i < count; i++ )
					ReadsRandomValue( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sRandomValue error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 48-byte record. Pricing and Discount are signed Int32, and the two 5-byte time entries
	/// come just before the final CheckPlayerLv.
	/// </summary>
	public static void ReadsStore(System.IO.BinaryReader br,ref sStore sd){
		sd.ID = br.ReadUInt16();
		sd.StoreNum = br.ReadByte();
		sd.Kind = br.ReadUInt16();
		sd.Sort = br.ReadByte();
		sd.Open = br.ReadByte();
		sd.ItemID = br.ReadUInt16();
		sd.Num = br.ReadByte();
		sd.PriceKind = br.ReadUInt16();
		sd.Pricing = br.ReadInt32();
		sd.Discount = br.ReadInt32();
		sd.Bonus = br.ReadByte();
		sd.IconNum = br.ReadByte();
		sd.LimitKind = br.ReadByte();
		sd.LimitSign = br.ReadUInt16();
		sd.LimitStep = br.ReadUInt16();
		sd.BuyKind = br.ReadByte();
		sd.BuySign = br.ReadUInt16();
		sd.BuyStep = br.ReadByte();
		sd.Explain = br.ReadUInt32();
		sd.TimeKind = br.ReadByte();
		sd.TimeData = new sStoreTime[2];
		for(int i=0;i<2;i++){
			ReadsStoreTime(br,ref sd.TimeData[i]);
		}
		sd.CheckPlayerLv = br.ReadUInt16();
	}
	public static sStore[] ReadsStoreArray(byte[] tdata)
	{
		sStore[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sStore[count];
				for( int i = 0; i < count; i++ )
					ReadsStore( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sStore error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record: a UInt16 ID, then five length-prefixed UTF-16 strings in a set
	/// order. When all five are empty, a record takes 2 + 5 × 2 = 12 bytes.
	/// </summary>
	public static void ReadsRandomName(System.IO.BinaryReader br,ref sRandomName sd){
		sd.ID = br.ReadUInt16();
		// count is reused for all five prefixes, and each prefix is read right before its own
		// bytes. Dropping one prefix read would make string bytes be taken as the next length.
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.FirstName = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.BoyName = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.GirlName = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.SPNameA = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.SPNameB = System.Text.Encoding.Unicode.GetString(buf);
	}
	/// <summary>
	/// A string prefix that is off in one record shifts every record after it. The failure then
	/// shows as wrong text, an EndOfStreamException or the end-check exception.
	/// </summary>
	public static sRandomName[] ReadsRandomNameArray(byte[] tdata)
	{
		sRandomName[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sRandomName[count];
				for( int i = 0; i < count; i++ )
					ReadsRandomName( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sRandomName error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record in which the Kind byte follows the string, so where it sits depends
	/// on the string's byte count. A 4-character word takes 2 + 2 + 8 + 1 = 13 bytes.
	/// </summary>
	public static void ReadsDirtyWord(System.IO.BinaryReader br,ref sDirtyWord sd){
		sd.ID = br.ReadUInt16();
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.DirtyWord = System.Text.Encoding.Unicode.GetString(buf);
		sd.Kind = br.ReadByte();
	}
	public static sDirtyWord[] ReadsDirtyWordArray(byte[] tdata)
	{
		sDirtyWord[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sDirtyWord[count];
				for( int i = 0; i < count; i++ )
					ReadsDirtyWord( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sDirtyWord error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 35-byte record. r1 through r5 are five UInt32 values in a row, read after the
	/// condition byte.
	/// </summary>
	public static void ReadsAchievement(System.IO.BinaryReader br,ref sAchievement sd){
		sd.ID = br.ReadUInt16();
		sd.archClass = br.ReadByte();
		sd.Order = br.ReadUInt16();
		sd.ImgID = br.ReadByte();
		sd.archFlag = br.ReadUInt16();
		sd.ItemID = br.ReadUInt16();
		sd.addFlag = br.ReadUInt16();
		sd.condition = br.ReadByte();
		sd.r1 = br.ReadUInt32();
		sd.r2 = br.ReadUInt32();
		sd.r3 = br.ReadUInt32();
		sd.r4 = br.ReadUInt32();
		sd.r5 = br.ReadUInt32();
		sd.fBSend = br.ReadByte();
		sd.OsVerion = br.ReadByte();
	}
	public static sAchievement[] ReadsAchievementArray(byte[] tdata)
	{
		sAchievement[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sAchievement[count];
				for( int i = 0; i < count; i++ )
					ReadsAchievement( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sAchievement error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 2318-byte record: two UInt16 ids, an Int32 TweenCount, then always 30 tween slots of
	/// 77 bytes whatever TweenCount holds.
	/// </summary>
	public static void ReadsTweendPlayStorage(System.IO.BinaryReader br,ref sTweendPlayStorage sd){
		sd.SceneID = br.ReadUInt16();
		sd.PlayID = br.ReadUInt16();
		sd.TweenCount = br.ReadInt32();
		sd.TweenAy = new sTweenedItem[30];
		for(int i=0;i<30;i++){
			ReadsTweenedItem(br,ref sd.TweenAy[i]);
		}
	}
	public static sTweendPlayStorage[] ReadsTweendPlayStorageArray(byte[] tdata)
	{
		sTweendPlayStorage[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTweendPlayStorage[count];
				for( int i = 0; i < count; i++ )
					ReadsTweendPlayStorage( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTweendPlayStorage error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 92-byte record: a Lv byte, two 3-byte rate entries, five 16-byte grow data entries,
	/// then five bytes of trailing fields.
	/// </summary>
	public static void ReadsGrowItem(System.IO.BinaryReader br,ref sGrowItem sd){
		sd.Lv = br.ReadByte();
		sd.RateAy = new sGrowRate[2];
		for(int i=0;i<2;i++){
			ReadsGrowRate(br,ref sd.RateAy[i]);
		}
		sd.GrowDataAy = new sGrowItemData[5];
		for(int i=0;i<5;i++){
			ReadsGrowItemData(br,ref sd.GrowDataAy[i]);
		}
		sd.unGrowKind = br.ReadByte();
		sd.unEvolutionKind = br.ReadByte();
		sd.FamousExp = br.ReadUInt16();
		sd.FamousRate = br.ReadByte();
	}
	public static sGrowItem[] ReadsGrowItemArray(byte[] tdata)
	{
		sGrowItem[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sGrowItem[count];
				for( int i = 0; i < count; i++ )
					ReadsGrowItem( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sGrowItem error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 65-byte record. PosX and PosY are signed Int32, and the closing run from
	/// SpecialStintKind to OsVerion has the same field widths as ReadsChapterStage.
	/// </summary>
	public static void ReadsDungeon(System.IO.BinaryReader br,ref sDungeon sd){
		sd.ID = br.ReadUInt32();
		sd.Dymflag = br.ReadUInt16();
		sd.Kind = (EDungeonKind) br.ReadByte();
		sd.WarriorKind = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.Contents = br.ReadUInt32();
		sd.WarriorName = br.ReadUInt32();
		sd.ModelID = br.ReadUInt16();
		sd.SceneID = br.ReadUInt16();
		sd.PosX = br.ReadInt32();
		sd.PosY = br.ReadInt32();
		sd.PassPrize = br.ReadUInt16();
		sd.AppraisalPrize = br.ReadUInt16();
		sd.AppraisalPrizeFlag = br.ReadUInt16();
		sd.FixedPrize = br.ReadUInt16();
		sd.Level = br.ReadUInt16();
		sd.LimitTimes = br.ReadByte();
		sd.LimitTimesIndex = br.ReadUInt16();
		sd.PassTime = br.ReadByte();
		sd.SpecialStintKind = (ESpecialStintKind) br.ReadByte();
		sd.SpecialStintValue = br.ReadByte();
		sd.OpenFlag = br.ReadUInt16();
		sd.PassStarFlag = br.ReadUInt16();
		sd.TwoStarFlag = br.ReadUInt16();
		sd.TwoStarName = br.ReadUInt32();
		sd.ThreeStarFlag = br.ReadUInt16();
		sd.ThreeStarName = br.ReadUInt32();
		sd.OsVerion = br.ReadByte();
	}
	public static sDungeon[] ReadsDungeonArray(byte[] tdata)
	{
		sDungeon[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sDungeon[count];
				for( int i = 0; i < count; i++ )
					ReadsDungeon( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sDungeon error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 23-byte record. Each of the four requirement pairs is a UInt16 id followed by a
	/// one-byte level.
	/// </summary>
	public static void ReadsArmsTree(System.IO.BinaryReader br,ref sArmsTree sd){
		sd.ID = br.ReadUInt16();
		sd.ArmsType = br.ReadByte();
		sd.SkillId = br.ReadUInt16();
		sd.LvMax = br.ReadByte();
		sd.costVaule = br.ReadByte();
		sd.costAdd = br.ReadByte();
		sd.Lvlimit = br.ReadUInt16();
		sd.Require01 = br.ReadUInt16();
		sd.RequireLV01 = br.ReadByte();
		sd.Require02 = br.ReadUInt16();
		sd.RequireLV02 = br.ReadByte();
		sd.Require03 = br.ReadUInt16();
		sd.RequireLV03 = br.ReadByte();
		sd.Require04 = br.ReadUInt16();
		sd.RequireLV04 = br.ReadByte();
		sd.ArmsPos = br.ReadByte();
	}
	public static sArmsTree[] ReadsArmsTreeArray(byte[] tdata)
	{
		sArmsTree[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sArmsTree[count];
				for( int i = 0; i < count; i++ )
					ReadsArmsTree( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sArmsTree error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 47-byte record. Its opening matches ReadsClientGrow except that there is no
	/// NpcGrowKind byte and EventID is read as UInt32.
	/// </summary>
	public static void ReadsClientDevice(System.IO.BinaryReader br,ref sClientDevice sd){
		sd.SceneIndex = br.ReadUInt16();
		sd.NpcID = br.ReadUInt16();
		sd.Version = br.ReadByte();
		sd.Nation = br.ReadByte();
		sd.Open = br.ReadByte();
		sd.EventID = br.ReadUInt32();
		sd.SceneID = br.ReadUInt16();
		ReadsPosition(br,ref sd.InitPos);
		ReadsPosition(br,ref sd.EndingPos);
		sd.FaceDirection = br.ReadUInt16();
		sd.MapShowMode = br.ReadByte();
		sd.NameID = br.ReadUInt32();
		sd.TitleID = br.ReadUInt32();
		sd.ScalePercent = br.ReadUInt16();
		sd.IdlePlay = br.ReadByte();
		sd.ResetMode = br.ReadByte();
		sd.ResetTime = br.ReadByte();
		sd.isTrigger = br.ReadByte();
		sd.DefaultAppear = br.ReadByte();
	}
	public static sClientDevice[] ReadsClientDeviceArray(byte[] tdata)
	{
		sClientDevice[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sClientDevice[count];
				for( int i = 0; i < count; i++ )
					ReadsClientDevice( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sClientDevice error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record: a 9-byte header, then 69 UI blocks (20 labels, 30 sprites, 8 items,
	/// 5 raw images, 1 mask, 5 buttons). Each block ends in a rect transform that holds a
	/// length-prefixed string, so the record's length depends on all of those strings.
	/// </summary>
	public static void ReadsCelebrationType(System.IO.BinaryReader br,ref sCelebrationType sd){
		sd.ID = br.ReadByte();
		sd.IsOpen = br.ReadByte();
		sd.Flag = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.UIKind = br.ReadByte();
		sd.CelLabel = new sCelLabel[20];
		for(int i=0;i<20;i++){
			ReadsCelLabel(br,ref sd.CelLabel[i]);
		}
		sd.CelSprite = new sCelSprite[30];
		for(int i=0;i<30;i++){
			ReadsCelSprite(br,ref sd.CelSprite[i]);
		}
		sd.CelItem = new sCelItem[8];
		for(int i=0;i<8;i++){
			ReadsCelItem(br,ref sd.CelItem[i]);
		}
		sd.CelRawImage = new sCelRawImage[5];
		for(int i=0;i<5;i++){
			ReadsCelRawImage(br,ref sd.CelRawImage[i]);
		}
		// CelMask is an array of one element, read with the same loop form as the other blocks.
		sd.CelMask = new sCelMask[1];
		for(int i=0;i<1;i++){
			ReadsCelMask(br,ref sd.CelMask[i]);
		}
		sd.CelButton = new sCelButton[5];
		for(int i=0;i<5;i++){
			ReadsCelButton(br,ref sd.CelButton[i]);
		}
	}
	/// <summary>
	/// Records carry no length of their own, so a record that cannot be parsed cannot be skipped.
	/// The count and the end check are the only framing.
	/// </summary>
	public static sCelebrationType[] ReadsCelebrationTypeArray(byte[] tdata)
	{
		sCelebrationType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCelebrationType[count];
				for( int i = 0; i < count; i++ )
					ReadsCelebrationType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCelebrationType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 30-byte record: three 3-byte effects and four 3-byte items sit between the 8-byte
	/// header and the final Lvlimit byte.
	/// </summary>
	public static void ReadsRankType(System.IO.BinaryReader br,ref sRankType sd){
		sd.ID = br.ReadUInt16();
		sd.OfficeType = br.ReadByte();
		sd.OfficeLevel = br.ReadByte();
		sd.StringNum = br.ReadUInt32();
		sd.Prop = new sRankEffect[3];
		for(int i=0;i<3;i++){
			ReadsRankEffect(br,ref sd.Prop[i]);
		}
		sd.Item = new sRankItem[4];
		for(int i=0;i<4;i++){
			ReadsRankItem(br,ref sd.Item[i]);
		}
		sd.Lvlimit = br.ReadByte();
	}
	public static sRankType[] ReadsRankTypeArray(byte[] tdata)
	{
		sRankType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sRankType[count];
				for( int i = 0; i < count; i++ )
					ReadsRankType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sRankType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 25-byte record of two UInt32 text ids, UInt16 ids and single-byte settings.
	/// </summary>
	public static void ReadsBuffType(System.IO.BinaryReader br,ref sBuffType sd){
		sd.ID = br.ReadUInt16();
		sd.NameNo = br.ReadUInt32();
		sd.InfoNo = br.ReadUInt32();
		sd.CD = br.ReadUInt16();
		sd.Priority = br.ReadByte();
		sd.LightID = br.ReadUInt16();
		sd.LightPos = br.ReadByte();
		sd.Icon = br.ReadUInt16();
		sd.Group = br.ReadByte();
		sd.SameHandle = br.ReadByte();
		sd.DiffHandle = br.ReadByte();
		sd.EffectID = br.ReadUInt16();
		sd.CheckNo = br.ReadUInt16();
	}
	public static sBuffType[] ReadsBuffTypeArray(byte[] tdata)
	{
		sBuffType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBuffType[count];
				for( int i = 0; i < count; i++ )
					ReadsBuffType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBuffType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 44-byte record. Four 4-byte ingredient entries, each a UInt16 ID and a UInt16 Num,
	/// follow the result item and its count.
	/// </summary>
	public static void ReadsCompoundItem(System.IO.BinaryReader br,ref sCompoundItem sd){
		sd.ID = br.ReadUInt16();
		sd.UI = br.ReadByte();
		sd.UI_Sort = br.ReadByte();
		sd.Kind = br.ReadByte();
		sd.ItemID = br.ReadUInt16();
		sd.ItemNum = br.ReadUInt16();
		sd.CompoundItemAy = new sCompoundItemAy[4];
		for(int i=0;i<4;i++){
			ReadsCompoundItemAy(br,ref sd.CompoundItemAy[i]);
		}
		sd.ValueID = br.ReadUInt16();
		sd.ValueNum = br.ReadUInt32();
		sd.SucceseRate = br.ReadByte();
		sd.AddNum = br.ReadUInt32();
		sd.VipLV = br.ReadByte();
		sd.StoreID = br.ReadUInt16();
		sd.BitAy = br.ReadUInt16();
		sd.Version = br.ReadByte();
		sd.Server = br.ReadUInt16();
	}
	public static sCompoundItem[] ReadsCompoundItemArray(byte[] tdata)
	{
		sCompoundItem[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCompoundItem[count];
				for( int i = 0; i < count; i++ )
					ReadsCompoundItem( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCompoundItem error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 25-byte record: six UInt16 conditions, then two bonus pairs of a byte id and a UInt16
	/// value.
	/// </summary>
	public static void ReadsTiesType(System.IO.BinaryReader br,ref sTiesType sd){
		sd.ID = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.Kind = br.ReadByte();
		sd.ConditionAy = new ushort[6];
		for(int i=0;i<6;i++){
			sd.ConditionAy[i] = br.ReadUInt16();
		}
		sd.AddID1 = br.ReadByte();
		sd.AddValue1 = br.ReadUInt16();
		sd.AddID2 = br.ReadByte();
		sd.AddValue2 = br.ReadUInt16();
	}
	public static sTiesType[] ReadsTiesTypeArray(byte[] tdata)
	{
		sTiesType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTiesType[count];
				for( int i = 0; i < count; i++ )
					ReadsTiesType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTiesType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 64-byte record. ValueAy always holds eleven UInt32 values, 44 bytes.
	/// </summary>
	public static void ReadsActData(System.IO.BinaryReader br,ref sActData sd){
		sd.Idx = br.ReadUInt16();
		sd.ActID = br.ReadUInt16();
		sd.ActKind = br.ReadByte();
		sd.UIID = br.ReadByte();
		sd.UIKind = br.ReadByte();
		sd.CommonValueAy = new ushort[2];
		for(int i=0;i<2;i++){
			sd.CommonValueAy[i] = br.ReadUInt16();
		}
		sd.ActName = br.ReadUInt32();
		sd.LvLimit = br.ReadByte();
		sd.VIPLimit = br.ReadByte();
		sd.PrizeID = br.ReadUInt16();
		sd.ValueAy = new uint[11];
		for(int i=0;i<11;i++){
			sd.ValueAy[i] = br.ReadUInt32();
		}
		sd.Verson = br.ReadByte();
	}
	public static sActData[] ReadsActDataArray(byte[] tdata)
	{
		sActData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sActData[count];
				for( int i = 0; i < count; i++ )
					ReadsActData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sActData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 374-byte record: a UInt16 ID and 31 prize info entries of 12 bytes each.
	/// </summary>
	public static void ReadsActPrize(System.IO.BinaryReader br,ref sActPrize sd){
		sd.ID = br.ReadUInt16();
		sd.InfoAy = new sActPrizeInfo[31];
		for(int i=0;i<31;i++){
			ReadsActPrizeInfo(br,ref sd.InfoAy[i]);
		}
	}
	public static sActPrize[] ReadsActPrizeArray(byte[] tdata)
	{
		sActPrize[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sActPrize[count];
				for( int i = 0; i < count; i++ )
					ReadsActPrize( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sActPrize error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 52-byte record. Five UInt32 conditions follow the ConditionType byte.
	/// </summary>
	public static void ReadsDayMission(System.IO.BinaryReader br,ref sDayMission sd){
		sd.ID = br.ReadUInt16();
		sd.Type = br.ReadByte();
		sd.EventID = br.ReadUInt16();
		sd.LevelLimit = br.ReadUInt16();
		sd.VipLimit = br.ReadByte();
		sd.ActiveReward = br.ReadByte();
		sd.ConditionType = br.ReadByte();
		sd.Conditions = new uint[5];
		for(int i=0;i<5;i++){
			sd.Conditions[i] = br.ReadUInt32();
		}
		sd.Sign = br.ReadUInt16();
		sd.Movement = br.ReadByte();
		sd.MovementID = br.ReadUInt16();
		sd.Parameter = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.Instruction = br.ReadUInt32();
		sd.PicturePrefix = br.ReadUInt32();
		sd.PictureID = br.ReadUInt32();
	}
	public static sDayMission[] ReadsDayMissionArray(byte[] tdata)
	{
		sDayMission[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sDayMission[count];
				for( int i = 0; i < count; i++ )
					ReadsDayMission( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sDayMission error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 13-byte record with two bonus pairs, each a byte kind and a UInt16 amount.
	/// </summary>
	public static void ReadsAppellation(System.IO.BinaryReader br,ref sAppellation sd){
		sd.ID = br.ReadUInt16();
		sd.appFlag = br.ReadUInt16();
		sd.appImgID = br.ReadByte();
		sd.appAddKind1 = br.ReadByte();
		sd.appAddNumer1 = br.ReadUInt16();
		sd.appAddKind2 = br.ReadByte();
		sd.appAddNumer2 = br.ReadUInt16();
		sd.textColor = br.ReadByte();
		sd.textEff = br.ReadByte();
	}
	public static sAppellation[] ReadsAppellationArray(byte[] tdata)
	{
		sAppellation[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sAppellation[count];
				for( int i = 0; i < count; i++ )
					ReadsAppellation( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sAppellation error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 11-byte record: a byte ID, a UInt16 WarType, three 2-byte entries and a UInt16 Repair.
	/// </summary>
	public static void ReadsTrainingWarrior(System.IO.BinaryReader br,ref sTrainingWarrior sd){
		sd.ID = br.ReadByte();
		sd.WarType = br.ReadUInt16();
		sd.Porp = new sTrainingPorp[3];
		for(int i=0;i<3;i++){
			ReadsTrainingPorp(br,ref sd.Porp[i]);
		}
		sd.Repair = br.ReadUInt16();
	}
	public static sTrainingWarrior[] ReadsTrainingWarriorArray(byte[] tdata)
	{
		sTrainingWarrior[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTrainingWarrior[count];
				for( int i = 0; i < count; i++ )
					ReadsTrainingWarrior( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTrainingWarrior error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 60-byte record. PageName is a signed Int32, four 2-byte requirements follow Lvlimlt,
	/// and NeedMoney always holds ten UInt32 amounts.
	/// </summary>
	public static void ReadsOfficeTanlent(System.IO.BinaryReader br,ref sOfficeTanlent sd){
		sd.ID = br.ReadUInt16();
		sd.OfficeID = br.ReadByte();
		sd.OfficeType = br.ReadByte();
		sd.PageName = br.ReadInt32();
		sd.PagePos = br.ReadByte();
		sd.SkillID = br.ReadUInt16();
		sd.Lvlimlt = br.ReadByte();
		sd.Require = new sTanlentRequire[4];
		for(int i=0;i<4;i++){
			ReadsTanlentRequire(br,ref sd.Require[i]);
		}
		sd.NeedMoney = new uint[10];
		for(int i=0;i<10;i++){
			sd.NeedMoney[i] = br.ReadUInt32();
		}
	}
	public static sOfficeTanlent[] ReadsOfficeTanlentArray(byte[] tdata)
	{
		sOfficeTanlent[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sOfficeTanlent[count];
				for( int i = 0; i < count; i++ )
					ReadsOfficeTanlent( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sOfficeTanlent error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 31-byte record: two 4-byte dates, a repeat byte, three open-day bytes and four 4-byte
	/// periods.
	/// </summary>
	public static void ReadsActTime(System.IO.BinaryReader br,ref sActTime sd){
		sd.Idx = br.ReadByte();
		sd.ActID = br.ReadUInt16();
		ReadsDateForm(br,ref sd.StartDate);
		ReadsDateForm(br,ref sd.EndDate);
		sd.RepeatType = br.ReadByte();
		sd.OpenDay = new byte[3];
		for(int i=0;i<3;i++){
			sd.OpenDay[i] = br.ReadByte();
		}
		sd.OpenPeriod = new sTimePeriod[4];
		for(int i=0;i<4;i++){
			ReadsTimePeriod(br,ref sd.OpenPeriod[i]);
		}
	}
	public static sActTime[] ReadsActTimeArray(byte[] tdata)
	{
		sActTime[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sActTime[count];
				for( int i = 0; i < count; i++ )
					ReadsActTime( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sActTime error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 27-byte record. Locate is an Int32 pair read right after TextureNo.
	/// </summary>
	public static void ReadsWorldMapTown(System.IO.BinaryReader br,ref sWorldMapTown sd){
		sd.SceneID = br.ReadUInt16();
		sd.TextureNo = br.ReadByte();
		ReadsPosition(br,ref sd.Locate);
		sd.minLevel = br.ReadUInt16();
		sd.maxLevel = br.ReadUInt16();
		sd.PubNo = br.ReadByte();
		sd.PortalIndex = br.ReadUInt16();
		sd.hintKind = (EWorldMapHintKind) br.ReadByte();
		sd.hintTextID = br.ReadUInt32();
		sd.cityNameID = br.ReadUInt32();
	}
	public static sWorldMapTown[] ReadsWorldMapTownArray(byte[] tdata)
	{
		sWorldMapTown[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sWorldMapTown[count];
				for( int i = 0; i < count; i++ )
					ReadsWorldMapTown( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sWorldMapTown error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 24-byte record: three UInt32 text ids between CheckFlag and three final UInt16 ids.
	/// </summary>
	public static void ReadsTeachInfo(System.IO.BinaryReader br,ref sTeachInfo sd){
		sd.ID = br.ReadUInt16();
		sd.IsOpen = br.ReadByte();
		sd.TeachKind = br.ReadByte();
		sd.CheckFlag = br.ReadUInt16();
		sd.ModelTalk = br.ReadUInt32();
		sd.TitleNo = br.ReadUInt32();
		sd.MessageNo = br.ReadUInt32();
		sd.StepNo = br.ReadUInt16();
		sd.SoundNo = br.ReadUInt16();
		sd.ConveyNo = br.ReadUInt16();
	}
	public static sTeachInfo[] ReadsTeachInfoArray(byte[] tdata)
	{
		sTeachInfo[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTeachInfo[count];
				for( int i = 0; i < count; i++ )
					ReadsTeachInfo( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTeachInfo error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record: 80 fixed bytes, including a 4-byte dynamic flag and sixteen signed
	/// Int32 layout values, then ten length-prefixed UTF-16 strings V1 to V10. With all ten strings
	/// empty, a record takes exactly 100 bytes.
	/// </summary>
	public static void ReadsTeachStepInfo(System.IO.BinaryReader br,ref sTeachStepInfo sd){
		sd.ID = br.ReadUInt16();
		ReadsDynamicFlag(br,ref sd.CheckDynamic);
		sd.FingerDir = br.ReadByte();
		sd.DirPoint = br.ReadByte();
		sd.MessageNo = br.ReadUInt32();
		sd.ModelX = br.ReadInt32();
		sd.ModelY = br.ReadInt32();
		sd.ModelAni = br.ReadByte();
		sd.MessageX = br.ReadInt32();
		sd.MessageY = br.ReadInt32();
		sd.MessageW = br.ReadInt32();
		sd.MessageH = br.ReadInt32();
		sd.StartFingerX = br.ReadInt32();
		sd.StartFingerY = br.ReadInt32();
		sd.EndFingerX = br.ReadInt32();
		sd.EndFingerY = br.ReadInt32();
		sd.MaskX = br.ReadInt32();
		sd.MaskY = br.ReadInt32();
		sd.MaskW = br.ReadInt32();
		sd.MaskH = br.ReadInt32();
		sd.FrameW = br.ReadInt32();
		sd.FrameH = br.ReadInt32();
		sd.NextID = br.ReadUInt16();
		sd.ConditionKind = br.ReadByte();
		// Each of the ten strings needs its own prefix read, in order. The bytes of one string are
		// never taken as the length of the next only because every prefix is read right before its
		// string.
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.V1 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V2 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V3 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V4 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V5 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V6 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V7 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V8 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V9 = System.Text.Encoding.Unicode.GetString(buf);
		count = br.ReadUInt16();
		buf = br.ReadBytes(count);
		sd.V10 = System.Text.Encoding.Unicode.GetString(buf);
	}
	/// <summary>
	/// With up to ten strings per step, this table's size cannot be predicted from the count alone.
	/// The end check is what confirms the whole buffer was read.
	/// </summary>
	public static sTeachStepInfo[] ReadsTeachStepInfoArray(byte[] tdata)
	{
		sTeachStepInfo[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTeachStepInfo[count];
				for( int i = 0; i < count; i++ )
					ReadsTeachStepInfo( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTeachStepInfo error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 26-byte record with four UInt32 text and score ids among its UInt16 and byte fields.
	/// </summary>
	public static void ReadsLeaderType(System.IO.BinaryReader br,ref sLeaderType sd){
		sd.ID = br.ReadUInt16();
		sd.Type = br.ReadByte();
		sd.NameNo = br.ReadUInt32();
		sd.PrompNo = br.ReadUInt32();
		sd.Kind = br.ReadByte();
		sd.SubKind = br.ReadUInt16();
		sd.ScoreNo1 = br.ReadUInt32();
		sd.ScoreNo2 = br.ReadUInt32();
		sd.ActPrize = br.ReadUInt16();
		sd.CheckNo = br.ReadUInt16();
	}
	public static sLeaderType[] ReadsLeaderTypeArray(byte[] tdata)
	{
		sLeaderType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sLeaderType[count];
				for( int i = 0; i < count; i++ )
					ReadsLeaderType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sLeaderType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 42-byte record. Each of the four 8-byte effects holds four single bytes, then UInt16
	/// base and increase values.
	/// </summary>
	public static void ReadsFormationType(System.IO.BinaryReader br,ref sFormationType sd){
		sd.ID = br.ReadByte();
		sd.NameStr = br.ReadUInt32();
		sd.InfoStr = br.ReadUInt32();
		sd.IconNo = br.ReadByte();
		sd.EffectAy = new sFormationEffect[4];
		for(int i=0;i<4;i++){
			ReadsFormationEffect(br,ref sd.EffectAy[i]);
		}
	}
	public static sFormationType[] ReadsFormationTypeArray(byte[] tdata)
	{
		sFormationType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sFormationType[count];
				for( int i = 0; i < count; i++ )
					ReadsFormationType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sFormationType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 40-byte record: five UInt16 member ids and four 6-byte bonus entries, each made of two
	/// kind-value pairs.
	/// </summary>
	public static void ReadsEquipmentSet(System.IO.BinaryReader br,ref sEquipmentSet sd){
		sd.ID = br.ReadUInt16();
		sd.SetName = br.ReadUInt32();
		sd.SetAy = new ushort[5];
		for(int i=0;i<5;i++){
			sd.SetAy[i] = br.ReadUInt16();
		}
		sd.EquipSetValueAy = new sEquipmentSetValue[4];
		for(int i=0;i<4;i++){
			ReadsEquipmentSetValue(br,ref sd.EquipSetValueAy[i]);
		}
	}
	public static sEquipmentSet[] ReadsEquipmentSetArray(byte[] tdata)
	{
		sEquipmentSet[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sEquipmentSet[count];
				for( int i = 0; i < count; i++ )
					ReadsEquipmentSet( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sEquipmentSet error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 16-byte record. MaxIdx is a single byte between two UInt32 title ids.
	/// </summary>
	public static void ReadsTipType(System.IO.BinaryReader br,ref sTipType sd){
		sd.ID = br.ReadUInt16();
		sd.MaxTitleNo = br.ReadUInt32();
		sd.MaxIdx = br.ReadByte();
		sd.MinTitleNo = br.ReadUInt32();
		sd.MsgNo = br.ReadUInt32();
		sd.OpenType = br.ReadByte();
	}
	public static sTipType[] ReadsTipTypeArray(byte[] tdata)
	{
		sTipType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTipType[count];
				for( int i = 0; i < count; i++ )
					ReadsTipType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTipType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 22-byte record: three UInt32 messages, an OpenSkill byte, three 2-byte function
	/// entries and the NextFunction byte.
	/// </summary>
	public static void ReadsLvUpGuideType(System.IO.BinaryReader br,ref sLvUpGuideType sd){
		sd.Lv = br.ReadUInt16();
		sd.Msg1 = br.ReadUInt32();
		sd.Msg2 = br.ReadUInt32();
		sd.Msg3 = br.ReadUInt32();
		sd.OpenSkill = br.ReadByte();
		sd.OpenFunctionAy = new sLvUpTeachType[3];
		for(int i=0;i<3;i++){
			ReadsLvUpTeachType(br,ref sd.OpenFunctionAy[i]);
		}
		sd.NextFunction = br.ReadByte();
	}
	public static sLvUpGuideType[] ReadsLvUpGuideTypeArray(byte[] tdata)
	{
		sLvUpGuideType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sLvUpGuideType[count];
				for( int i = 0; i < count; i++ )
					ReadsLvUpGuideType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sLvUpGuideType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 32-byte record of UInt16 ids and flags, two UInt32 text ids and single-byte kinds.
	/// </summary>
	public static void ReadsCollection(System.IO.BinaryReader br,ref sCollection sd){
		sd.Idx = br.ReadUInt16();
		sd.SceneNo = br.ReadUInt16();
		sd.ShowNo = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.ItemNo = br.ReadUInt16();
		sd.ItemNum = br.ReadUInt16();
		sd.Msg = br.ReadUInt32();
		sd.Prize = br.ReadUInt16();
		sd.GetFlag = br.ReadUInt16();
		sd.ShowKind = br.ReadByte();
		sd.LocalKind = br.ReadByte();
		sd.MobileKind = br.ReadByte();
		sd.MoveIdx = br.ReadUInt16();
		sd.VIPLimet = br.ReadByte();
		sd.ResetIdx = br.ReadByte();
		sd.DayFlag = br.ReadUInt16();
		sd.DayDynamic = br.ReadUInt16();
	}
	public static sCollection[] ReadsCollectionArray(byte[] tdata)
	{
		sCollection[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCollection[count];
				for( int i = 0; i < count; i++ )
					ReadsCollection( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCollection error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 17-byte record. Idx is one byte, 0 through 255.
	/// </summary>
	public static void ReadsMainBtnType(System.IO.BinaryReader br,ref sMainBtnType sd){
		sd.Idx = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.PicNo = br.ReadUInt16();
		sd.OpenNo = br.ReadByte();
		sd.OpenKind = br.ReadByte();
		sd.PlaceKind = br.ReadByte();
		sd.PlaceOrder = br.ReadByte();
		sd.OpenLv = br.ReadUInt16();
		sd.OpenFlag = br.ReadUInt16();
		sd.HideFlag = br.ReadByte();
		sd.IOSFlag = br.ReadByte();
	}
	public static sMainBtnType[] ReadsMainBtnTypeArray(byte[] tdata)
	{
		sMainBtnType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sMainBtnType[count];
				for( int i = 0; i < count; i++ )
					ReadsMainBtnType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sMainBtnType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 28-byte record. SpendAy always holds nine UInt16 costs.
	/// </summary>
	public static void ReadsClassSkill(System.IO.BinaryReader br,ref sClassSkill sd){
		sd.Idx = br.ReadUInt16();
		sd.ClassKind = br.ReadByte();
		sd.Sort = br.ReadByte();
		sd.SkillKind = br.ReadByte();
		sd.SkillNo = br.ReadUInt16();
		sd.SkillMaxLv = br.ReadByte();
		sd.LockLv = br.ReadUInt16();
		sd.SpendAy = new ushort[9];
		for(int i=0;i<9;i++){
			sd.SpendAy[i] = br.ReadUInt16();
		}
	}
	public static sClassSkill[] ReadsClassSkillArray(byte[] tdata)
	{
		sClassSkill[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sClassSkill[count];
				for( int i = 0; i < count; i++ )
					ReadsClassSkill( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sClassSkill error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 46-byte record: a 10-byte header and four 9-byte card effects.
	/// </summary>
	public static void ReadsCardType(System.IO.BinaryReader br,ref sCardType sd){
		sd.Index = br.ReadUInt16();
		sd.SortIdx = br.ReadUInt16();
		sd.Flag = br.ReadUInt16();
		sd.Country = br.ReadByte();
		sd.WarriorID = br.ReadUInt16();
		sd.Genre = br.ReadByte();
		sd.Effects = new sCardEffect[4];
		for(int i=0;i<4;i++){
			ReadsCardEffect(br,ref sd.Effects[i]);
		}
	}
	public static sCardType[] ReadsCardTypeArray(byte[] tdata)
	{
		sCardType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCardType[count];
				for( int i = 0; i < count; i++ )
					ReadsCardType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCardType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 37-byte record: five UInt16 ids, three condition bytes and four 3-byte attributes
	/// after a 12-byte header.
	/// </summary>
	public static void ReadsCardCombin(System.IO.BinaryReader br,ref sCardCombin sd){
		sd.Index = br.ReadByte();
		sd.SortIdx = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.Biography = br.ReadUInt32();
		sd.Icon = br.ReadUInt16();
		sd.IDs = new ushort[5];
		for(int i=0;i<5;i++){
			sd.IDs[i] = br.ReadUInt16();
		}
		sd.Condition = new byte[3];
		for(int i=0;i<3;i++){
			sd.Condition[i] = br.ReadByte();
		}
		sd.Attrs = new sAddAttr[4];
		for(int i=0;i<4;i++){
			ReadsAddAttr(br,ref sd.Attrs[i]);
		}
	}
	public static sCardCombin[] ReadsCardCombinArray(byte[] tdata)
	{
		sCardCombin[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCardCombin[count];
				for( int i = 0; i < count; i++ )
					ReadsCardCombin( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCardCombin error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 11-byte record: a UInt16 score, then three 3-byte attributes.
	/// </summary>
	public static void ReadsCardSocre(System.IO.BinaryReader br,ref sCardSocre sd){
		sd.Socre = br.ReadUInt16();
		sd.Attrs = new sAddAttr[3];
		for(int i=0;i<3;i++){
			ReadsAddAttr(br,ref sd.Attrs[i]);
		}
	}
	public static sCardSocre[] ReadsCardSocreArray(byte[] tdata)
	{
		sCardSocre[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCardSocre[count];
				for( int i = 0; i < count; i++ )
					ReadsCardSocre( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCardSocre error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 15-byte record that uses the same 3-byte rank item layout as ReadsRankType.
	/// </summary>
	public static void ReadsWarriorStar(System.IO.BinaryReader br,ref sWarriorStar sd){
		sd.ID = br.ReadByte();
		sd.Addition = br.ReadUInt16();
		sd.Item = new sRankItem[4];
		for(int i=0;i<4;i++){
			ReadsRankItem(br,ref sd.Item[i]);
		}
	}
	public static sWarriorStar[] ReadsWarriorStarArray(byte[] tdata)
	{
		sWarriorStar[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sWarriorStar[count];
				for( int i = 0; i < count; i++ )
					ReadsWarriorStar( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sWarriorStar error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 8-byte record: a UInt32 string id and two UInt16 voice ids.
	/// </summary>
	public static void ReadsTeachVoiceType(System.IO.BinaryReader br,ref sTeachVoiceType sd){
		sd.StringNo = br.ReadUInt32();
		sd.MVoice = br.ReadUInt16();
		sd.FVoice = br.ReadUInt16();
	}
	public static sTeachVoiceType[] ReadsTeachVoiceTypeArray(byte[] tdata)
	{
		sTeachVoiceType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTeachVoiceType[count];
				for( int i = 0; i < count; i++ )
					ReadsTeachVoiceType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTeachVoiceType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 19-byte record. The two 5-byte effects come before Camp and WarriorGroup.
	/// </summary>
	public static void ReadsWarriorSupport(System.IO.BinaryReader br,ref sWarriorSupport sd){
		sd.ID = br.ReadByte();
		sd.Name = br.ReadUInt32();
		sd.Rate = br.ReadByte();
		sd.Effect = new sWarSupEffect[2];
		for(int i=0;i<2;i++){
			ReadsWarSupEffect(br,ref sd.Effect[i]);
		}
		sd.Camp = br.ReadByte();
		sd.WarriorGroup = br.ReadUInt16();
	}
	public static sWarriorSupport[] ReadsWarriorSupportArray(byte[] tdata)
	{
		sWarriorSupport[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sWarriorSupport[count];
				for( int i = 0; i < count; i++ )
					ReadsWarriorSupport( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sWarriorSupport error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 29-byte record. kind is cast from a byte to its enum without a range check.
	/// </summary>
	public static void ReadsReddotInfo(System.IO.BinaryReader br,ref sReddotInfo sd){
		sd.index = br.ReadByte();
		sd.kind = (EGameGuideKind) br.ReadByte();
		sd.infoID = br.ReadUInt32();
		sd.materialKind = br.ReadByte();
		sd.materialID = br.ReadUInt16();
		sd.levelLimit = br.ReadUInt16();
		sd.vipLimit = br.ReadByte();
		sd.flagLimit = br.ReadUInt16();
		sd.reddotCheckKind = br.ReadUInt16();
		sd.prizeID = br.ReadUInt32();
		sd.missionInfo = br.ReadUInt32();
		sd.modelActID = br.ReadByte();
		sd.eventID = br.ReadUInt32();
	}
	public static sReddotInfo[] ReadsReddotInfoArray(byte[] tdata)
	{
		sReddotInfo[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sReddotInfo[count];
				for( int i = 0; i < count; i++ )
					ReadsReddotInfo( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sReddotInfo error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 46-byte record. Four UInt32 explanation ids and two shared parameter bytes sit between
	/// Switch and PicNo.
	/// </summary>
	public static void ReadsCashFlowData(System.IO.BinaryReader br,ref sCashFlowData sd){
		sd.Idx = br.ReadByte();
		sd.Price = br.ReadUInt16();
		sd.Flag = br.ReadUInt16();
		sd.NameNo = br.ReadUInt32();
		sd.CashFlowIdx = br.ReadUInt16();
		sd.Kind = br.ReadByte();
		sd.MyCardDisPlay = br.ReadUInt16();
		sd.AlipayDisPlay = br.ReadUInt16();
		sd.NineCardDisPlay = br.ReadUInt16();
		sd.Switch = br.ReadByte();
		sd.ExplanationAy = new uint[4];
		for(int i=0;i<4;i++){
			sd.ExplanationAy[i] = br.ReadUInt32();
		}
		sd.SharedParameterAy = new byte[2];
		for(int i=0;i<2;i++){
			sd.SharedParameterAy[i] = br.ReadByte();
		}
		sd.PicNo = br.ReadUInt16();
		sd.Version = br.ReadByte();
		sd.Currency = br.ReadUInt32();
		sd.PrizeNo = br.ReadUInt16();
	}
	public static sCashFlowData[] ReadsCashFlowDataArray(byte[] tdata)
	{
		sCashFlowData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sCashFlowData[count];
				for( int i = 0; i < count; i++ )
					ReadsCashFlowData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sCashFlowData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 8-byte record: a UInt16 Index, a UInt32 Name and a UInt16 Appear.
	/// </summary>
	public static void ReadsPickingType(System.IO.BinaryReader br,ref sPickingType sd){
		sd.Index = br.ReadUInt16();
		sd.Name = br.ReadUInt32();
		sd.Appear = br.ReadUInt16();
	}
	public static sPickingType[] ReadsPickingTypeArray(byte[] tdata)
	{
		sPickingType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPickingType[count];
				for( int i = 0; i < count; i++ )
					ReadsPickingType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPickingType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 10-byte record. ItemNum is a UInt32 while Rates is a UInt16.
	/// </summary>
	public static void ReadsBingoItemType(System.IO.BinaryReader br,ref sBingoItemType sd){
		sd.Idx = br.ReadByte();
		sd.Kind = br.ReadByte();
		sd.ItemID = br.ReadUInt16();
		sd.ItemNum = br.ReadUInt32();
		sd.Rates = br.ReadUInt16();
	}
	public static sBingoItemType[] ReadsBingoItemTypeArray(byte[] tdata)
	{
		sBingoItemType[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBingoItemType[count];
				for( int i = 0; i < count; i++ )
					ReadsBingoItemType( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBingoItemType error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 6-byte record that pairs a UInt16 event id with a UInt32 text id.
	/// </summary>
	public static void ReadsNewHandString(System.IO.BinaryReader br,ref sNewHandString sd){
		sd.EventID = br.ReadUInt16();
		sd.TextID = br.ReadUInt32();
	}
	public static sNewHandString[] ReadsNewHandStringArray(byte[] tdata)
	{
		sNewHandString[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sNewHandString[count];
				for( int i = 0; i < count; i++ )
					ReadsNewHandString( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sNewHandString error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 39-byte record: six signed Int32 positions, a UInt16 flag, a UInt32 string id and two
	/// Int32 string positions.
	/// </summary>
	public static void ReadsInternalAffairsMapData(System.IO.BinaryReader br,ref sInternalAffairsMapData sd){
		sd.mArea = br.ReadByte();
		sd.mPosition = new int[6];
		for(int i=0;i<6;i++){
			sd.mPosition[i] = br.ReadInt32();
		}
		sd.mFlag = br.ReadUInt16();
		sd.mConditionStr = br.ReadUInt32();
		sd.mStrPosition = new int[2];
		for(int i=0;i<2;i++){
			sd.mStrPosition[i] = br.ReadInt32();
		}
	}
	public static sInternalAffairsMapData[] ReadsInternalAffairsMapDataArray(byte[] tdata)
	{
		sInternalAffairsMapData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sInternalAffairsMapData[count];
				for( int i = 0; i < count; i++ )
					ReadsInternalAffairsMapData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sInternalAffairsMapData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 28-byte record with three UInt32 text and renown values near its start and one more at
	/// its end.
	/// </summary>
	public static void ReadsInternalAffairsTownData(System.IO.BinaryReader br,ref sInternalAffairsTownData sd){
		sd.mID = br.ReadByte();
		sd.mTownID = br.ReadByte();
		sd.mTownLv = br.ReadByte();
		sd.mTownNameStr = br.ReadUInt32();
		sd.mTownExplainStr = br.ReadUInt32();
		sd.mTownUpNeedRenown = br.ReadUInt32();
		sd.mTownSpace = br.ReadByte();
		sd.mPointAmount = br.ReadByte();
		sd.mGetTownValue = br.ReadUInt16();
		sd.mMinionCount = br.ReadByte();
		sd.mMinionNpcID = br.ReadUInt16();
		sd.mMinionNpcValue = br.ReadUInt16();
		sd.mSpaceUpNeedRenown = br.ReadUInt32();
	}
	public static sInternalAffairsTownData[] ReadsInternalAffairsTownDataArray(byte[] tdata)
	{
		sInternalAffairsTownData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sInternalAffairsTownData[count];
				for( int i = 0; i < count; i++ )
					ReadsInternalAffairsTownData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sInternalAffairsTownData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 6-byte record of six single bytes.
	/// </summary>
	public static void ReadsInternalAffairsBuildData(System.IO.BinaryReader br,ref sInternalAffairsBuildData sd){
		sd.mBuildID = br.ReadByte();
		sd.mBuildRank = br.ReadByte();
		sd.mBuildCount = br.ReadByte();
		sd.mBuildCountry = br.ReadByte();
		sd.mBuildJob = br.ReadByte();
		sd.mBuildElse = br.ReadByte();
	}
	public static sInternalAffairsBuildData[] ReadsInternalAffairsBuildDataArray(byte[] tdata)
	{
		sInternalAffairsBuildData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sInternalAffairsBuildData[count];
				for( int i = 0; i < count; i++ )
					ReadsInternalAffairsBuildData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sInternalAffairsBuildData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 42-byte record of mixed widths with a single boolean byte near its end.
	/// </summary>
	public static void ReadsInternalAffairsLandData(System.IO.BinaryReader br,ref sInternalAffairsLandData sd){
		sd.mID = br.ReadByte();
		sd.mBuildNum = br.ReadByte();
		sd.mBuildLv = br.ReadByte();
		sd.mLandName = br.ReadUInt32();
		sd.mLandExplain = br.ReadUInt32();
		sd.mExp = br.ReadUInt32();
		sd.mNeedSpentCoin = br.ReadUInt32();
		sd.mNeedItem = br.ReadUInt16();
		sd.mNeedItemCount = br.ReadUInt16();
		sd.mRewardNum = br.ReadUInt16();
		sd.mRewardTime = br.ReadUInt16();
		sd.mBuildTime = br.ReadUInt16();
		sd.mNeedBuild = br.ReadByte();
		sd.mNeedBuildLv = br.ReadByte();
		sd.mNeedBuildCount = br.ReadByte();
		sd.mLandVaule = br.ReadUInt16();
		// ReadBoolean consumes one byte and returns true for any nonzero value, so 1 and 255 both
		// read as true.
		sd.mIsOpen = br.ReadBoolean();
		sd.mLandSpentSpace = br.ReadByte();
		sd.mFire = br.ReadUInt32();
		sd.mRavenNum = br.ReadUInt16();
	}
	public static sInternalAffairsLandData[] ReadsInternalAffairsLandDataArray(byte[] tdata)
	{
		sInternalAffairsLandData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sInternalAffairsLandData[count];
				for( int i = 0; i < count; i++ )
					ReadsInternalAffairsLandData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sInternalAffairsLandData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 12-byte record: two UInt16 values, then two UInt32 values.
	/// </summary>
	public static void ReadsFortressRule(System.IO.BinaryReader br,ref sFortressRule sd){
		sd.ID = br.ReadUInt16();
		sd.Rate = br.ReadUInt16();
		sd.OneWarStandardBP = br.ReadUInt32();
		sd.ThreeWarStandardBP = br.ReadUInt32();
	}
	public static sFortressRule[] ReadsFortressRuleArray(byte[] tdata)
	{
		sFortressRule[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sFortressRule[count];
				for( int i = 0; i < count; i++ )
					ReadsFortressRule( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sFortressRule error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 18-byte record: a UInt16 id, a kind byte and five 3-byte feature entries read by
	/// ReadsFeatures.
	/// </summary>
	public static void ReadsInternalAffairsBuffData(System.IO.BinaryReader br,ref sInternalAffairsBuffData sd){
		sd.mID = br.ReadUInt16();
		sd.mKind = br.ReadByte();
		sd.mValueAy = new sFeatures[5];
		for(int i=0;i<5;i++){
			ReadsFeatures(br,ref sd.mValueAy[i]);
		}
	}
	public static sInternalAffairsBuffData[] ReadsInternalAffairsBuffDataArray(byte[] tdata)
	{
		sInternalAffairsBuffData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sInternalAffairsBuffData[count];
				for( int i = 0; i < count; i++ )
					ReadsInternalAffairsBuffData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sInternalAffairsBuffData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 36-byte record. The five 6-byte rewards, each a UInt16 item and a UInt32 count, follow
	/// Tag and SortIdx.
	/// </summary>
	public static void ReadsBoss(System.IO.BinaryReader br,ref sBoss sd){
		sd.ID = br.ReadUInt16();
		sd.CoordinateID = br.ReadUInt16();
		sd.Tag = br.ReadByte();
		sd.SortIdx = br.ReadByte();
		sd.PrizeAy = new sBossReward[5];
		for(int i=0;i<5;i++){
			ReadsBossReward(br,ref sd.PrizeAy[i]);
		}
	}
	public static sBoss[] ReadsBossArray(byte[] tdata)
	{
		sBoss[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sBoss[count];
				for( int i = 0; i < count; i++ )
					ReadsBoss( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sBoss error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 16-byte record: five single-byte display settings, two UInt16 item ids and a UInt32
	/// description id.
	/// </summary>
	public static void ReadsFlagship(System.IO.BinaryReader br,ref sFlagship sd){
		sd.ID = br.ReadUInt16();
		sd.DisplayOrNot = br.ReadByte();
		sd.SortedOrder = br.ReadByte();
		sd.TypeOfInterface = br.ReadByte();
		sd.TypeOfTag = br.ReadByte();
		sd.ColourOfTag = br.ReadByte();
		sd.ExhibitedItemID = br.ReadUInt16();
		sd.SaledItemID = br.ReadUInt16();
		sd.DisplayDescriptionOrNot = br.ReadByte();
		sd.DescriptionID = br.ReadUInt32();
	}
	public static sFlagship[] ReadsFlagshipArray(byte[] tdata)
	{
		sFlagship[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sFlagship[count];
				for( int i = 0; i < count; i++ )
					ReadsFlagship( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sFlagship error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 37-byte record that shares the 6-byte reward layout with ReadsBoss.
	/// </summary>
	public static void ReadsAreaBoss(System.IO.BinaryReader br,ref sAreaBoss sd){
		sd.ID = br.ReadUInt16();
		sd.NPCNumber = br.ReadUInt16();
		sd.Label = br.ReadByte();
		sd.SceneNumber = br.ReadUInt16();
		sd.Loot = new sBossReward[5];
		for(int i=0;i<5;i++){
			ReadsBossReward(br,ref sd.Loot[i]);
		}
	}
	public static sAreaBoss[] ReadsAreaBossArray(byte[] tdata)
	{
		sAreaBoss[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sAreaBoss[count];
				for( int i = 0; i < count; i++ )
					ReadsAreaBoss( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sAreaBoss error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Variable-length record. The icon is a length-prefixed UTF-16 string in the middle, so mLevel
	/// and the fields after it start at offset 8 plus the string's byte count.
	/// </summary>
	public static void ReadsTrainUIData(System.IO.BinaryReader br,ref sTrainUIData sd){
		sd.mID = br.ReadByte();
		sd.mType = br.ReadByte();
		sd.mName = br.ReadUInt32();
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.mIcon = System.Text.Encoding.Unicode.GetString(buf);
		sd.mLevel = br.ReadByte();
		sd.mOpenFlag = br.ReadUInt16();
		sd.mOpenHint = br.ReadUInt32();
		sd.mTarget = br.ReadByte();
		sd.mFunction = br.ReadByte();
	}
	public static sTrainUIData[] ReadsTrainUIDataArray(byte[] tdata)
	{
		sTrainUIData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sTrainUIData[count];
				for( int i = 0; i < count; i++ )
					ReadsTrainUIData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sTrainUIData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 55-byte record. The base attributes use the 5-byte base value layout and the extra
	/// attributes the 3-byte attribute layout.
	/// </summary>
	public static void ReadsPetData(System.IO.BinaryReader br,ref sPetData sd){
		sd.mID = br.ReadUInt16();
		sd.mName = br.ReadUInt32();
		sd.mQuality = br.ReadByte();
		sd.mColor = br.ReadByte();
		sd.mEvoModel = new ushort[3];
		for(int i=0;i<3;i++){
			sd.mEvoModel[i] = br.ReadUInt16();
		}
		sd.mSkeleton = new ushort[3];
		for(int i=0;i<3;i++){
			sd.mSkeleton[i] = br.ReadUInt16();
		}
		sd.mBaseAttrAy = new sBaseValue[3];
		for(int i=0;i<3;i++){
			ReadsBaseValue(br,ref sd.mBaseAttrAy[i]);
		}
		sd.mExAttrAy = new sAddAttr[3];
		for(int i=0;i<3;i++){
			ReadsAddAttr(br,ref sd.mExAttrAy[i]);
		}
		sd.mRandAttrId = br.ReadUInt16();
		sd.mSkillAy = new ushort[3];
		for(int i=0;i<3;i++){
			sd.mSkillAy[i] = br.ReadUInt16();
		}
		sd.mKind = br.ReadByte();
		sd.mRankUpEgg = br.ReadUInt16();
	}
	/// <summary>
	/// A table of 2 pets must be exactly 4 + 2 × 55 = 114 bytes.
	/// </summary>
	public static sPetData[] ReadsPetDataArray(byte[] tdata)
	{
		sPetData[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPetData[count];
				for( int i = 0; i < count; i++ )
					ReadsPetData( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPetData error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 18-byte record ending with UInt16 item fields, a UInt32 money amount and a UInt16 egg
	/// count.
	/// </summary>
	public static void ReadsPetReinforce(System.IO.BinaryReader br,ref sPetReinforce sd){
		sd.mId = br.ReadByte();
		sd.mKind = br.ReadByte();
		sd.mType = br.ReadByte();
		sd.mValue = br.ReadUInt16();
		sd.mLimitGrowLv = br.ReadByte();
		sd.mStarRank = br.ReadByte();
		sd.mEvolution = br.ReadByte();
		sd.mNeedItemId = br.ReadUInt16();
		sd.mNeedItemNum = br.ReadUInt16();
		sd.mNeedMoney = br.ReadUInt32();
		sd.mNeedEggNum = br.ReadUInt16();
	}
	public static sPetReinforce[] ReadsPetReinforceArray(byte[] tdata)
	{
		sPetReinforce[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPetReinforce[count];
				for( int i = 0; i < count; i++ )
					ReadsPetReinforce( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPetReinforce error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Fixed 7-byte record of single bytes: id, color, evo, then lower and upper pairs for rank and
	/// for level.
	/// </summary>
	public static void ReadsPetDestroy(System.IO.BinaryReader br,ref sPetDestroy sd){
		sd.mId = br.ReadByte();
		sd.mColor = br.ReadByte();
		sd.mEvo = br.ReadByte();
		sd.mRankLower = br.ReadByte();
		sd.mRankUpper = br.ReadByte();
		sd.mLevelLower = br.ReadByte();
		sd.mLevelUpper = br.ReadByte();
	}
	public static sPetDestroy[] ReadsPetDestroyArray(byte[] tdata)
	{
		sPetDestroy[] arr = null;
		using( System.IO.MemoryStream ms = new System.IO.MemoryStream( tdata ) )
		{
			using( System.IO.BinaryReader br = new System.IO.BinaryReader( ms ) )
			{
				int count = br.ReadInt32();
				arr = new sPetDestroy[count];
				for( int i = 0; i < count; i++ )
					ReadsPetDestroy( br, ref arr[i] );
				if( br.BaseStream.Position != br.BaseStream.Length )
					throw new System.Exception( "read sPetDestroy error" );
			}
		}
		return arr;
	}
	/// <summary>
	/// Six bytes per operation, read 20 times for each event record. Each bound is a single byte, 0
	/// through 255.
	/// </summary>
	public static void ReadsEventOperation(System.IO.BinaryReader br,ref sEventOperation sd){
		sd.ConditionStart = br.ReadByte();
		sd.ConditionEnd = br.ReadByte();
		sd.ProcessStart = br.ReadByte();
		sd.ProcessEnd = br.ReadByte();
		sd.AntiProcessStart = br.ReadByte();
		sd.AntiProcessEnd = br.ReadByte();
	}
	/// <summary>
	/// Always reads 31 signed Int32 values, 124 bytes, into a new array. Its 60 copies per event
	/// make up 7440 of the event record's 7568 bytes.
	/// </summary>
	public static void ReadsEventValue(System.IO.BinaryReader br,ref sEventValue sd){
		sd.ValueAy = new int[31];
		for(int i=0;i<31;i++){
			sd.ValueAy[i] = br.ReadInt32();
		}
	}
	/// <summary>
	/// Three signed Int32 coordinates, 12 bytes.
	/// </summary>
	public static void ReadsTransformData(System.IO.BinaryReader br,ref sTransformData sd){
		sd.X = br.ReadInt32();
		sd.Y = br.ReadInt32();
		sd.Z = br.ReadInt32();
	}
	/// <summary>
	/// Five UInt16 values, 10 bytes, filled in place. Each warrior record calls this three times.
	/// </summary>
	public static void ReadsProperty(System.IO.BinaryReader br,ref sProperty sd){
		sd.STR = br.ReadUInt16();
		sd.INT = br.ReadUInt16();
		sd.LED = br.ReadUInt16();
		sd.POL = br.ReadUInt16();
		sd.SEP = br.ReadUInt16();
	}
	/// <summary>
	/// A 3-byte entry: a UInt16 ID and a byte Space.
	/// </summary>
	public static void ReadsSkillLight(System.IO.BinaryReader br,ref sSkillLight sd){
		sd.ID = br.ReadUInt16();
		sd.Space = br.ReadByte();
	}
	/// <summary>
	/// A byte ID followed by five UInt16 columns, 11 bytes.
	/// </summary>
	public static void ReadsEffectColumn(System.IO.BinaryReader br,ref sEffectColumn sd){
		sd.ID = br.ReadByte();
		sd.Column1 = br.ReadUInt16();
		sd.Column2 = br.ReadUInt16();
		sd.Column3 = br.ReadUInt16();
		sd.Column4 = br.ReadUInt16();
		sd.Column5 = br.ReadUInt16();
	}
	/// <summary>
	/// A Kind byte, then UpBound before DnBound. Both are UInt16, so reading them the other way
	/// round would swap the bounds with no error.
	/// </summary>
	public static void ReadsBaseValue(System.IO.BinaryReader br,ref sBaseValue sd){
		sd.Kind = br.ReadByte();
		sd.UpBound = br.ReadUInt16();
		sd.DnBound = br.ReadUInt16();
	}
	/// <summary>
	/// A 3-byte kind-and-value pair shared by item, card, card combination and pet records.
	/// Changing it changes the size of each of them.
	/// </summary>
	public static void ReadsAddAttr(System.IO.BinaryReader br,ref sAddAttr sd){
		sd.Kind = br.ReadByte();
		sd.Value = br.ReadUInt16();
	}
	/// <summary>
	/// Same byte-and-UInt16 shape as ReadsAddAttr, written into its own record type. It is used by
	/// item and buff records.
	/// </summary>
	public static void ReadsFeatures(System.IO.BinaryReader br,ref sFeatures sd){
		sd.Kind = br.ReadByte();
		sd.Value = br.ReadUInt16();
	}
	/// <summary>
	/// 8 bytes: a UInt16 item, a UInt32 count and a UInt16 probability.
	/// </summary>
	public static void ReadsPrizeReward(System.IO.BinaryReader br,ref sPrizeReward sd){
		sd.ItemID = br.ReadUInt16();
		sd.Num = br.ReadUInt32();
		sd.Probability = br.ReadUInt16();
	}
	/// <summary>
	/// Four single bytes, three of them enum casts, then seven UInt32 text ids: 32 bytes.
	/// </summary>
	public static void ReadsSpeak(System.IO.BinaryReader br,ref sSpeak sd){
		sd.Speaker = (ESpeaker) br.ReadByte();
		sd.Act = (EActNumber) br.ReadByte();
		sd.Mode = br.ReadByte();
		sd.Location = (EModelLocation) br.ReadByte();
		sd.TextID = new uint[7];
		for(int i=0;i<7;i++){
			sd.TextID[i] = br.ReadUInt32();
		}
	}
	/// <summary>
	/// Int32 X then Y, 8 bytes. Grow, floor, device, see-flag and world map records all use it.
	/// </summary>
	public static void ReadsPosition(System.IO.BinaryReader br,ref sPosition sd){
		sd.X = br.ReadInt32();
		sd.Y = br.ReadInt32();
	}
	/// <summary>
	/// 20 bytes: an 8-byte position, then six UInt16 flag values.
	/// </summary>
	public static void ReadsSeeFlag(System.IO.BinaryReader br,ref sSeeFlag sd){
		ReadsPosition(br,ref sd.SeePos);
		sd.NoDynFlagID = br.ReadUInt16();
		sd.DynFlagID = br.ReadUInt16();
		sd.DynRangeA = br.ReadUInt16();
		sd.DynRangeB = br.ReadUInt16();
		sd.NoFlagID = br.ReadUInt16();
		sd.FlagID = br.ReadUInt16();
	}
	/// <summary>
	/// 26 bytes: two UInt16 ids, five UInt32 values and a UInt16 Speed.
	/// </summary>
	public static void ReadsStageNpc(System.IO.BinaryReader br,ref sStageNpc sd){
		sd.ID = br.ReadUInt16();
		sd.NpcValueID = br.ReadUInt16();
		sd.DeadEvent = br.ReadUInt32();
		sd.Attack = br.ReadUInt32();
		sd.MagicAtk = br.ReadUInt32();
		sd.MaxHP = br.ReadUInt32();
		sd.Defense = br.ReadUInt32();
		sd.Speed = br.ReadUInt16();
	}
	/// <summary>
	/// 21 bytes. TitleID and TaskID are signed Int32, and Kind is cast from a byte to its enum.
	/// </summary>
	public static void ReadsMissionCondition(System.IO.BinaryReader br,ref sMissionCondition sd){
		sd.FlagID = br.ReadUInt16();
		sd.TitleID = br.ReadInt32();
		sd.TaskID = br.ReadInt32();
		sd.Kind = (EMission) br.ReadByte();
		sd.Lv = br.ReadUInt16();
		sd.Kind2 = br.ReadByte();
		sd.Num = br.ReadByte();
		sd.TimeFlag = br.ReadUInt16();
		sd.CompleteFlag = br.ReadUInt16();
		sd.PresetFlag = br.ReadUInt16();
	}
	/// <summary>
	/// 110 bytes: a 16-byte step data block, an Int32 StoryNpcCount and always five 18-byte
	/// path-find entries.
	/// </summary>
	public static void ReadsMissionStepStorage(System.IO.BinaryReader br,ref sMissionStepStorage sd){
		ReadsMissionStepData(br,ref sd.BaseData);
		sd.StoryNpcCount = br.ReadInt32();
		sd.PathFindNpcAy = new sPathFindNpcStorage[5];
		for(int i=0;i<5;i++){
			ReadsPathFindNpcStorage(br,ref sd.PathFindNpcAy[i]);
		}
	}
	/// <summary>
	/// 7 bytes: a UInt16 item, a UInt32 count and a Kind byte.
	/// </summary>
	public static void ReadsMissionPrize(System.IO.BinaryReader br,ref sMissionPrize sd){
		sd.ItemID = br.ReadUInt16();
		sd.Num = br.ReadUInt32();
		sd.Kind = br.ReadByte();
	}
	/// <summary>
	/// 7 bytes: a UInt16 ID, a MsgTime byte and a UInt32 message id.
	/// </summary>
	public static void ReadsNpcSkill(System.IO.BinaryReader br,ref sNpcSkill sd){
		sd.ID = br.ReadUInt16();
		sd.MsgTime = br.ReadByte();
		sd.MsgNo = br.ReadUInt32();
	}
	/// <summary>
	/// 5 bytes: a rate byte and two UInt16 battle ids.
	/// </summary>
	public static void ReadsMineBattle(System.IO.BinaryReader br,ref sMineBattle sd){
		sd.typeRate = br.ReadByte();
		sd.DaySimpleBattleID = br.ReadUInt16();
		sd.NightSimpleBattleID = br.ReadUInt16();
	}
	/// <summary>
	/// 3 bytes: a Kind byte and a UInt16 Value.
	/// </summary>
	public static void ReadsAIRequest(System.IO.BinaryReader br,ref sAIRequest sd){
		sd.Kind = br.ReadByte();
		sd.Value = br.ReadUInt16();
	}
	/// <summary>
	/// 4 bytes: two UInt16 ids.
	/// </summary>
	public static void ReadsSimplebattleData(System.IO.BinaryReader br,ref sSimplebattleData sd){
		sd.NpcID = br.ReadUInt16();
		sd.NpcValueID = br.ReadUInt16();
	}
	/// <summary>
	/// 4 bytes: a UInt16 sound id and a UInt16 delay.
	/// </summary>
	public static void ReadsEffectSound(System.IO.BinaryReader br,ref sEffectSound sd){
		sd.SoundID = br.ReadUInt16();
		sd.DelayTime = br.ReadUInt16();
	}
	/// <summary>
	/// 5 bytes: a UInt16 year, then month, day and hour as bytes. Nothing here checks that they
	/// form a valid date.
	/// </summary>
	public static void ReadsStoreTime(System.IO.BinaryReader br,ref sStoreTime sd){
		sd.Year = br.ReadUInt16();
		sd.Month = br.ReadByte();
		sd.Day = br.ReadByte();
		sd.Hour = br.ReadByte();
	}
	/// <summary>
	/// 77 bytes: two UInt16 indexes, a duration and two xyz triples as Int32, five enum bytes, then
	/// ten Int32 parameters. RoleKind and TargetKind are cast to the same enum type.
	/// </summary>
	public static void ReadsTweenedItem(System.IO.BinaryReader br,ref sTweenedItem sd){
		sd.Sceneindex = br.ReadUInt16();
		sd.targetindex = br.ReadUInt16();
		sd.duration = br.ReadInt32();
		sd.x1 = br.ReadInt32();
		sd.y1 = br.ReadInt32();
		sd.z1 = br.ReadInt32();
		sd.x2 = br.ReadInt32();
		sd.y2 = br.ReadInt32();
		sd.z2 = br.ReadInt32();
		sd.RoleKind = (ETweenTargetKind) br.ReadByte();
		sd.TargetKind = (ETweenTargetKind) br.ReadByte();
		sd.TweenActionKind = (ETweenActionKind) br.ReadByte();
		sd.TweenActionCustomKind = (ETweenActionCustomKind) br.ReadByte();
		sd.AddKind = (ETweenAddKind) br.ReadByte();
		sd.param = new int[10];
		for(int i=0;i<10;i++){
			sd.param[i] = br.ReadInt32();
		}
	}
	/// <summary>
	/// 3 bytes: a UInt16 Rate and an ItemNum byte.
	/// </summary>
	public static void ReadsGrowRate(System.IO.BinaryReader br,ref sGrowRate sd){
		sd.Rate = br.ReadUInt16();
		sd.ItemNum = br.ReadByte();
	}
	/// <summary>
	/// 16 bytes: two single bytes, three UInt32 values and a UInt16 Coefficient.
	/// </summary>
	public static void ReadsGrowItemData(System.IO.BinaryReader br,ref sGrowItemData sd){
		sd.ItemRate = br.ReadByte();
		sd.ItemNum = br.ReadByte();
		sd.GetValue = br.ReadUInt32();
		sd.NeedValue = br.ReadUInt32();
		sd.MoneyCost = br.ReadUInt32();
		sd.Coefficient = br.ReadUInt16();
	}
	/// <summary>
	/// A UInt32 text id followed by a rect transform, so its length depends on that transform's
	/// Parent string.
	/// </summary>
	public static void ReadsCelLabel(System.IO.BinaryReader br,ref sCelLabel sd){
		sd.TextInfo = br.ReadUInt32();
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// Name string, type byte and rect transform, so each sprite holds two strings, each with its
	/// own prefix.
	/// </summary>
	public static void ReadsCelSprite(System.IO.BinaryReader br,ref sCelSprite sd){
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.SpriteName = System.Text.Encoding.Unicode.GetString(buf);
		sd.SpriteType = br.ReadByte();
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// Same byte layout as ReadsCelSprite, filled into a different record type.
	/// </summary>
	public static void ReadsCelItem(System.IO.BinaryReader br,ref sCelItem sd){
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.SpriteName = System.Text.Encoding.Unicode.GetString(buf);
		sd.SpriteType = br.ReadByte();
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// Name string, then rect transform, with no type byte between them.
	/// </summary>
	public static void ReadsCelRawImage(System.IO.BinaryReader br,ref sCelRawImage sd){
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.SpriteName = System.Text.Encoding.Unicode.GetString(buf);
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// Same layout as ReadsCelRawImage: a name string, then a rect transform.
	/// </summary>
	public static void ReadsCelMask(System.IO.BinaryReader br,ref sCelMask sd){
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.SpriteName = System.Text.Encoding.Unicode.GetString(buf);
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// Text id first, then the sprite fields. With both strings empty it takes 4 + 2 + 1 + 21 = 28
	/// bytes.
	/// </summary>
	public static void ReadsCelButton(System.IO.BinaryReader br,ref sCelButton sd){
		sd.TextInfo = br.ReadUInt32();
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.SpriteName = System.Text.Encoding.Unicode.GetString(buf);
		sd.SpriteType = br.ReadByte();
		ReadsCelRectTransform(br,ref sd.Unit);
	}
	/// <summary>
	/// 3 bytes: a Kind byte and a UInt16 Value.
	/// </summary>
	public static void ReadsRankEffect(System.IO.BinaryReader br,ref sRankEffect sd){
		sd.Kind = br.ReadByte();
		sd.Value = br.ReadUInt16();
	}
	/// <summary>
	/// 3 bytes: a UInt16 ID and a Num byte, so each count is at most 255.
	/// </summary>
	public static void ReadsRankItem(System.IO.BinaryReader br,ref sRankItem sd){
		sd.ID = br.ReadUInt16();
		sd.Num = br.ReadByte();
	}
	/// <summary>
	/// 4 bytes: a UInt16 ID and a UInt16 Num.
	/// </summary>
	public static void ReadsCompoundItemAy(System.IO.BinaryReader br,ref sCompoundItemAy sd){
		sd.ID = br.ReadUInt16();
		sd.Num = br.ReadUInt16();
	}
	/// <summary>
	/// 12 bytes: two UInt32 values, then two UInt16 values.
	/// </summary>
	public static void ReadsActPrizeInfo(System.IO.BinaryReader br,ref sActPrizeInfo sd){
		sd.Value = br.ReadUInt32();
		sd.Explan = br.ReadUInt32();
		sd.PrizeID = br.ReadUInt16();
		sd.PrizeFlag = br.ReadUInt16();
	}
	/// <summary>
	/// 2 bytes: Kind and Arrow.
	/// </summary>
	public static void ReadsTrainingPorp(System.IO.BinaryReader br,ref sTrainingPorp sd){
		sd.Kind = br.ReadByte();
		sd.Arrow = br.ReadByte();
	}
	/// <summary>
	/// 2 bytes: an Id byte and a Lv byte.
	/// </summary>
	public static void ReadsTanlentRequire(System.IO.BinaryReader br,ref sTanlentRequire sd){
		sd.Id = br.ReadByte();
		sd.Lv = br.ReadByte();
	}
	/// <summary>
	/// 4 bytes: a UInt16 year, a month byte and a day byte. Unlike ReadsStoreTime, it has no hour
	/// byte.
	/// </summary>
	public static void ReadsDateForm(System.IO.BinaryReader br,ref sDateForm sd){
		sd.Year = br.ReadUInt16();
		sd.Month = br.ReadByte();
		sd.Day = br.ReadByte();
	}
	/// <summary>
	/// 4 bytes: start hour and minute, then end hour and minute, each one byte.
	/// </summary>
	public static void ReadsTimePeriod(System.IO.BinaryReader br,ref sTimePeriod sd){
		sd.StartHour = br.ReadByte();
		sd.StartMinute = br.ReadByte();
		sd.EndHour = br.ReadByte();
		sd.EndMinute = br.ReadByte();
	}
	/// <summary>
	/// 4 bytes: a UInt16 ID and a UInt16 Status.
	/// </summary>
	public static void ReadsDynamicFlag(System.IO.BinaryReader br,ref sDynamicFlag sd){
		sd.ID = br.ReadUInt16();
		sd.Status = br.ReadUInt16();
	}
	/// <summary>
	/// 8 bytes: four single bytes, then UInt16 BaseValue and UpValue.
	/// </summary>
	public static void ReadsFormationEffect(System.IO.BinaryReader br,ref sFormationEffect sd){
		sd.Target = br.ReadByte();
		sd.TargetKind = br.ReadByte();
		sd.ValueKind = br.ReadByte();
		sd.IsInc = br.ReadByte();
		sd.BaseValue = br.ReadUInt16();
		sd.UpValue = br.ReadUInt16();
	}
	/// <summary>
	/// 6 bytes: two pairs, each a byte kind and a UInt16 value.
	/// </summary>
	public static void ReadsEquipmentSetValue(System.IO.BinaryReader br,ref sEquipmentSetValue sd){
		sd.Kind01 = br.ReadByte();
		sd.Value01 = br.ReadUInt16();
		sd.Kind02 = br.ReadByte();
		sd.Value02 = br.ReadUInt16();
	}
	/// <summary>
	/// 2 bytes: OpenFunction and TeachNo.
	/// </summary>
	public static void ReadsLvUpTeachType(System.IO.BinaryReader br,ref sLvUpTeachType sd){
		sd.OpenFunction = br.ReadByte();
		sd.TeachNo = br.ReadByte();
	}
	/// <summary>
	/// 9 bytes: two 3-byte attributes, a UInt16 NeedExp and a score byte.
	/// </summary>
	public static void ReadsCardEffect(System.IO.BinaryReader br,ref sCardEffect sd){
		sd.AddAttrs = new sAddAttr[2];
		for(int i=0;i<2;i++){
			ReadsAddAttr(br,ref sd.AddAttrs[i]);
		}
		sd.NeedExp = br.ReadUInt16();
		sd.Socre = br.ReadByte();
	}
	/// <summary>
	/// 5 bytes: a Kind byte and two UInt16 values.
	/// </summary>
	public static void ReadsWarSupEffect(System.IO.BinaryReader br,ref sWarSupEffect sd){
		sd.Kind = br.ReadByte();
		sd.BaseValue = br.ReadUInt16();
		sd.Value = br.ReadUInt16();
	}
	/// <summary>
	/// 6 bytes: a UInt16 item and a UInt32 count.
	/// </summary>
	public static void ReadsBossReward(System.IO.BinaryReader br,ref sBossReward sd){
		sd.ItemID = br.ReadUInt16();
		sd.Num = br.ReadUInt32();
	}
	/// <summary>
	/// 16 bytes: a UInt32 prompt, then three signed Int32 values.
	/// </summary>
	public static void ReadsMissionStepData(System.IO.BinaryReader br,ref sMissionStepData sd){
		sd.StepPrompt = br.ReadUInt32();
		sd.EventID = br.ReadInt32();
		sd.TriggerID = br.ReadInt32();
		sd.TaskTrack = br.ReadInt32();
	}
	/// <summary>
	/// 18 bytes. Direction is the last byte and is cast to its enum.
	/// </summary>
	public static void ReadsPathFindNpcStorage(System.IO.BinaryReader br,ref sPathFindNpcStorage sd){
		sd.Prompt = br.ReadUInt32();
		sd.SceneID = br.ReadUInt16();
		sd.X = br.ReadInt32();
		sd.Y = br.ReadInt32();
		sd.SearchKind = br.ReadByte();
		sd.SceneIndex = br.ReadUInt16();
		sd.Direction = (EMissionHUD) br.ReadByte();
	}
	/// <summary>
	/// A Parent string first, then 19 fixed bytes: a UInt16 depth, an anchor byte and four Int32
	/// values. Every Cel block ends with this transform, which is why those blocks vary in length.
	/// </summary>
	public static void ReadsCelRectTransform(System.IO.BinaryReader br,ref sCelRectTransform sd){
		int count = br.ReadUInt16();
		byte[] buf = br.ReadBytes(count);
		sd.Parent = System.Text.Encoding.Unicode.GetString(buf);
		sd.Depth = br.ReadUInt16();
		sd.Anchor = br.ReadByte();
		sd.PosX = br.ReadInt32();
		sd.PosY = br.ReadInt32();
		sd.Width = br.ReadInt32();
		sd.Height = br.ReadInt32();
	}
}
