// *파일명: 게임컨픽.cs
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class GameConfig : MonoBehaviourSingleton<GameConfig> {
	
	public float input_x_min;
	public float input_x_max;
	
	public float start_z; // 시작 포인트
	
	public float[] drop_x; // 드랍 포인트
	public float target_y; // 드랍 타겟 높이
	
	public float ball_height;
	
	public int critical_count;
	public int critical_boundaryPER;
	
	public int heart;
	public int minGoldFree;
	public int maxGoldFree;
	public int minGoldAds;
	public int maxGoldAds;
	
	public float input_width = 0.6f;
	
	public int GetGold_Play = 50;
	public int ShowGameEndAds = 35;
	
	/// <summary>
	/// GameInfo holds one row of the game table, and ReadGameTable fills every field from the
	/// column of the same name.
	/// </summary>
	[System.Serializable]
	public class GameInfo{
		public float time; // 시간
		public float ball_diameter; // 드랍 볼 크기
		public float drop_time; // 시작 시 드랍 볼 숫자 조절
		public float drop_veclocity; // 드랍 볼 속도 조절
		
		public int startMin;
		public int startMax;
		
		public int targetMin;
		public int targetMax;
		
		public int BGSpeed;
		public int DustSpeed;
		public int StreamSpeed;
		
		public float car_diameter;
		
		public int startInterval;
		
		public int targetInterval;
	}
	
	/// <summary>
	/// dropTable is filled in the inspector, while the rows read from the CSV go to dropTable2.
	/// </summary>
	public float[] criticalTable;
	public GameInfo[] dropTable;
	
	private List<GameInfo> dropTable2 = new List<GameInfo>();
	/// <summary>
	/// Returns the list itself, so callers see rows as they are added and can change it.
	/// </summary>
	public List<GameInfo> DropTable2 {
		get{ return dropTable2; }
	}
	
	// Use this for initialization
	void Start () {
		// Loads the table once at startup. Another call to ReadGameTable would append the same
		// rows again.
		ReadGameTable();
	}
	
	public void ReadGameTable(){
		
		// The rows arrive in a callback, so dropTable2 holds data only once ReadNew has run it.
		// Each row maps column names to values.
		Immortal<CSVReader>.instance.ReadNew("Data/GameTable", (data) => {
			
			for ( int i = 0; i < data.Count; i++ )
			{
				GameInfo gameInfo = new GameInfo();
				// InvariantCulture makes a period the decimal separator whatever the device
				// locale, so a value like 1.5 parses the same everywhere.
				gameInfo.time = float.Parse(data[i]["time"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.ball_diameter = float.Parse(data[i]["ball_diameter"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.drop_time = float.Parse(data[i]["drop_time"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.drop_veclocity = float.Parse(data[i]["drop_veclocity"].ToString(), CultureInfo.InvariantCulture);
				// Integer columns must hold whole numbers. A value such as 2.0 or an empty cell
				// makes Parse throw, which leaves only the earlier rows in dropTable2.
				gameInfo.startMin = int.Parse(data[i]["startMin"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.startMax = int.Parse(data[i]["startMax"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.targetMin = int.Parse(data[i]["targetMin"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.targetMax = int.Parse(data[i]["targetMax"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.BGSpeed = int.Parse(data[i]["BGSpeed"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.DustSpeed = int.Parse(data[i]["DustSpeed"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.StreamSpeed = int.Parse(data[i]["StreamSpeed"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.car_diameter = float.Parse(data[i]["car_diameter"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.startInterval = int.Parse(data[i]["startInterval"].ToString(), CultureInfo.InvariantCulture);
				gameInfo.targetInterval = int.Parse(data[i]["targetInterval"].ToString(), CultureInfo.InvariantCulture);
				
				dropTable2.Add(gameInfo);
			}
		});
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
