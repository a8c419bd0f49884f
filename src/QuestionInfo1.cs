/*
 * Holds quiz data as parallel lists, where one index across all lists describes one question: its
 * text, four options, answer letters, a stored answer, an explanation, an image flag and four
 * image URLs.
 */
using System.Collections.Generic;

public class QuestionInfo1 {
	public List<int> isImage = new List<int>();
	public List<string> question = new List<string>();
	public List<string> answer_A = new List<string>();
	public List<string> answer_B = new List<string>();
	public List<string> answer_C = new List<string>();
	public List<string> answer_D = new List<string>();
	public List<string> answers = new List<string>();
	public List<string> answerbymein = new List<string>();
	public List<string> answerEx = new List<string>();
	public List<string> Img_0 = new List<string>();
	public List<string> Img_1 = new List<string>();
	public List<string> Img_2 = new List<string>();
	public List<string> Img_3 = new List<string>();
}
