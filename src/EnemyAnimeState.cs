//巨人のアニメ状態（PlayerEnemy.animeCheckの番号順）
public enum EnemyAnimeState { wark2, asimoto, down, headSliding, maepaku, humituke };
